/*
 * Checks the gear upgrade panel that opens when a gear in the world is tapped. It covers a tooth
 * upgrade reaching the gear, the image and the labels, and a skin first bought and then equipped.
 * It also covers a skin refused for lack of gold, an ad skin unlocked after three videos, and the
 * panel switching to another gear from the machine list. Gears are found by index under GearRoot,
 * and each test opens the panel through OpenGear first.
 */
using System.Linq;
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class GearPanelTests
    {
        static Transform Gear(int index)
        {
            return TestGame.World("GearRoot/" + index);
        }

        /// <summary>
        /// Sends OnMouseUp to the gear as a tap would. It then runs a tenth of a second so the
        /// panel is in place before its children are looked up.
        /// </summary>
        static void OpenGear(int index)
        {
            Player.SendMessage(Gear(index).gameObject, "OnMouseUp");
            Player.Run(0.1f);
        }

        [Fact]
        public void ToothUpgradeReachesTheWorldAndTheImage()
        {
            TestGame.Start();
            OpenGear(0);
            Assert.Equal("No. 1", TestGame.Label("GearUpgradePanel/m_NameLabel"));
            long gold = TestGame.player.GetGoldCount();

            Assert.True(TestGame.Click("GearUpgradePanel/m_ItemList0/m_ActionButton"));

            // One tooth upgrade costs 40 gold and takes gear 0 from 7 to 8 children, while gear 1
            // keeps 7. The panel image and the tooth label agree at 8.
            Assert.Equal(gold - 40, TestGame.player.GetGoldCount());
            Assert.Equal(8, Gear(0).childCount);
            Assert.Equal(7, Gear(1).childCount);
            Assert.Equal(8, TestGame.Find("GearUpgradePanel/m_GearImage/m_ToothRoot").childCount);
            Assert.Equal("8 teeth", TestGame.Label("GearUpgradePanel/m_ItemList0/m_ShowValueLabel"));
            Assert.Equal("12 rpm", TestGame.Label("GearUpgradePanel/m_ItemList1/m_ShowValueLabel"));

            // A gear and a row that are gone no longer answer their gear's info.
            SpriteRenderer body = Gear(0).GetComponent<SpriteRenderer>();
            UnityEngine.UI.Text value = TestGame.Find("GearUpgradePanel/m_ItemList0/m_ShowValueLabel").GetComponent<UnityEngine.UI.Text>();
            Object.Destroy(body.gameObject);
            Object.Destroy(TestGame.Find("GearUpgradePanel/m_ItemList0").gameObject);
            GearInfo info = TestGame.player.GetGearInfoList()[0];
            TestGame.player.AddGoldCount(100);
            // This paid upgrade and the body change to 2 must leave the held sprite at gear-1 and
            // the held text at 8 teeth.
            info.GetHandlerByKey(UpgradeKey.ToothCount).ProcessClickAction();
            info.SetBodyID(2);
            Assert.Equal("gear-1", body.sprite.name);
            Assert.Equal("8 teeth", value.text);
        }

        [Fact]
        public void BoughtSkinIsOwnedThenEquippedOnUse()
        {
            TestGame.Start();
            TestGame.player.AddGoldCount(2000);
            OpenGear(0);
            long gold = TestGame.player.GetGoldCount();

            // The first click buys body 2 for 2000 gold but leaves gear-1 on show. After a short
            // run the label reads Use, and a second click equips it, swapping body and tooth
            // sprites in the world and the panel and logging UseSkinID:2.
            Assert.True(TestGame.Click("GearUpgradePanel/m_ListView/1/m_ActionButton"));
            Assert.Equal(gold - 2000, TestGame.player.GetGoldCount());
            Assert.True(TestGame.player.GetBobyState(2));
            Assert.Equal("gear-1", Gear(0).GetComponent<SpriteRenderer>().sprite.name);
            Player.Run(0.1f);
            Assert.Equal("Use", TestGame.Label("GearUpgradePanel/m_ListView/1/m_ShowLabel"));

            Assert.True(TestGame.Click("GearUpgradePanel/m_ListView/1/m_ActionButton"));
            Assert.Equal("gear-2", Gear(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("tooth-2", Gear(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("tooth-2", TestGame.Find("GearUpgradePanel/m_GearImage/m_ToothRoot/0").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Player.Run(0.1f);
            Assert.Equal("Using", TestGame.Label("GearUpgradePanel/m_ListView/1/m_ShowLabel"));
            Assert.Equal("UseSkinID:2", TMonoSingleton<DataAnalysisMgr>.S.events.Last());
        }

        [Fact]
        public void UnaffordableSkinIsRefused()
        {
            TestGame.Start();
            OpenGear(0);
            long gold = TestGame.player.GetGoldCount();

            // With only the starting gold the 2000 purchase is refused: the click returns false
            // and gold and ownership stay as they were.
            Assert.False(TestGame.Click("GearUpgradePanel/m_ListView/1/m_ActionButton"));
            Assert.Equal(gold, TestGame.player.GetGoldCount());
            Assert.False(TestGame.player.GetBobyState(2));
        }

        [Fact]
        public void AdSkinUnlocksAtItsNeededCount()
        {
            TestGame.Start();
            OpenGear(0);
            for (int i = 0; i < 3; i++)
            {
                // Body 3 is checked before each of the three videos. It unlocks only after the
                // third, with the progress label at 3/3.
                Assert.False(TestGame.player.GetBobyState(3));
                Assert.True(TestGame.Click("GearUpgradePanel/m_ListView/2/m_RewardVideoButton"));
                Player.Run(AdInterface.LoadSeconds);
            }

            Assert.True(TestGame.player.GetBobyState(3));
            Assert.Equal("3/3", TestGame.Label("GearUpgradePanel/m_ListView/2/m_ADProcessLabel"));
            Assert.Equal("Use", TestGame.Label("GearUpgradePanel/m_ListView/2/m_ShowLabel"));
        }

        [Fact]
        public void PanelSwitchesCleanlyToAnotherGear()
        {
            TestGame.Start();
            TestGame.player.AddGoldCount(1000);
            OpenGear(0);

            // The second machine row's upgrade button points the open panel at No. 2, so the tooth
            // upgrade goes to gear 1 while gear 0 keeps 7.
            Assert.True(TestGame.Click("HomePanel/m_MachineListView/1/m_NormalRoot/m_UpgradeButton"));
            Assert.Equal("No. 2", TestGame.Label("GearUpgradePanel/m_NameLabel"));
            Assert.True(TestGame.Click("GearUpgradePanel/m_ItemList0/m_ActionButton"));

            Assert.Equal(7, Gear(0).childCount);
            Assert.Equal(8, Gear(1).childCount);
            Assert.Equal(8, TestGame.Find("GearUpgradePanel/m_GearImage/m_ToothRoot").childCount);
            Assert.True(TestGame.Click("GearUpgradePanel/m_CloseButton"));
            Assert.False(TestGame.IsOpen(UIID.GearUpgradePanel));
        }
    }
}
