/*
 * Checks what watching reward ads leads to: a gear granted through the gift panel on the fifth ad,
 * a rating prompt from the fifteenth ad on, and neither once nine gears exist or the player has
 * rated. Each test starts a fresh game, clicks buttons by their panel paths and advances time with
 * Player.Run so that one ad finishes before the next click.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class AdRewardTests
    {
        /// <summary>
        /// Clicks the reward-video button on the third skin row count times. After each click it
        /// runs a tenth of a second past the ad load time, so the reward lands before the next
        /// click. The gear panel must already be open.
        /// </summary>
        static void WatchSkinAds(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Assert.True(TestGame.Click("GearUpgradePanel/m_ListView/2/m_RewardVideoButton"));
                Player.Run(AdInterface.LoadSeconds + 0.1f);
            }
        }

        [Fact]
        public void FifthAdGrantsAGearThroughTheGiftPanel()
        {
            TestGame.Start();
            // Taps the first gear so that its panel is open for WatchSkinAds.
            Player.SendMessage(TestGame.World("GearRoot/0").gameObject, "OnMouseUp");

            WatchSkinAds(5);

            // After five ads the count stands at five diamonds, and a third gear exists both in
            // the player's list and under GearRoot.
            Assert.Equal(5, TestGame.player.GetDiamondCount());
            Assert.True(TestGame.IsOpen(UIID.GiftPanel));
            Assert.Equal(3, TestGame.player.GetGearInfoList().Count);
            Assert.Equal(3, TestGame.World("GearRoot").childCount);
            Assert.True(TestGame.Click("GiftPanel/m_CloseButton"));
            Assert.False(TestGame.IsOpen(UIID.GiftPanel));
        }

        [Fact]
        public void RatePromptOpensFromTheFifteenthAdAndAnswers()
        {
            TestGame.Start();
            // Fourteen ads are counted directly, so the booster click below is the fifteenth ad.
            // The gift panel is closed first so that it cannot stand in front of the prompt.
            for (int i = 0; i < 14; i++)
            {
                TestGame.player.AddAdCount();
            }
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GiftPanel);

            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/0/skillActionButton"));
            Assert.True(TestGame.IsOpen(UIID.RatePanel));
            Assert.True(TestGame.IsOpen(EngineUI.MaskPanel));
            // Escape closes both the prompt and its mask. Cancel leaves the grade state false,
            // while OK opens the market page once and sets it true.
            Player.PressKey(KeyCode.Escape);
            Player.Run(0.1f);
            Assert.False(TestGame.IsOpen(UIID.RatePanel));
            Assert.False(TestGame.IsOpen(EngineUI.MaskPanel));

            Player.Run(AdInterface.LoadSeconds);
            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/1/skillActionButton"));
            Assert.True(TestGame.Click("RatePanel/m_CancelButton"));
            Assert.False(TestGame.IsOpen(UIID.RatePanel));
            Assert.False(TestGame.player.GetGradeState());

            Player.Run(AdInterface.LoadSeconds);
            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/2/skillActionButton"));
            int pages = TSingleton<SocialMgr>.S.marketPageOpenCount;
            Assert.True(TestGame.Click("RatePanel/m_OKButton"));
            Assert.Equal(pages + 1, TSingleton<SocialMgr>.S.marketPageOpenCount);
            Assert.True(TestGame.player.GetGradeState());
        }

        [Fact]
        public void NoGiftAtNineGearsAndNoPromptAfterARating()
        {
            TestGame.Start();
            // Seven gear-count upgrades paid from a large balance bring the player to nine gears.
            // The rating is marked done before the fifteenth ad.
            TestGame.player.AddGoldCount(100000000);
            for (int i = 0; i < 7; i++)
            {
                TestGame.player.GetHandlerByKey(UpgradeKey.GearCount).ProcessClickAction();
            }
            TestGame.player.SetGradeState(true);
            for (int i = 0; i < 14; i++)
            {
                TestGame.player.AddAdCount();
            }

            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/0/skillActionButton"));

            Assert.Equal(9, TestGame.player.GetGearInfoList().Count);
            Assert.False(TestGame.IsOpen(UIID.GiftPanel));
            Assert.False(TestGame.IsOpen(UIID.RatePanel));
        }
    }
}
