/*
 * Covers levelling, the bonus and away-time payouts, and a save and reload round trip. Each test
 * starts a fresh game and advances it with Player.Run or Player.Idle. Clicks go through panel
 * paths and return whether the button was found and pressed. Gold checks compare against a value
 * read just before the action, so earlier mining income does not skew them.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class ProgressTests
    {
        /// <summary>
        /// Fills the first level's bar with 40 experience points, presses level-up and waits a
        /// second, then returns the star that level-up drops under LevelUpRoot.
        /// </summary>
        static LevelUpStar LevelUp()
        {
            TestGame.Start();
            for (int i = 0; i < 40; i++)
            {
                TestGame.player.AddExp();
            }
            // A short run lets the experience label refresh before it is read.
            Player.Run(0.1f);
            Assert.Equal("40/40", TestGame.Label("HomePanel/m_ExpCount"));
            Assert.True(TestGame.Click("HomePanel/m_LevelUpBg/m_LevelUpButton"));
            // A second tap while the bar drains adds no second level.
            TestGame.Click("HomePanel/m_LevelUpBg/m_LevelUpButton");
            Player.Run(1);
            return TestGame.World("LevelUpRoot").GetComponentInChildren<LevelUpStar>();
        }

        [Fact]
        public void LevelUpRaisesTheLevelDropsAStarThatBurstsAndOffersTheBonus()
        {
            LevelUpStar star = LevelUp();

            Assert.Equal("2", TestGame.Label("HomePanel/m_LevelLabel"));
            // Level 2 needs 90 points, and the bar starts empty again.
            Assert.Equal("0/90", TestGame.Label("HomePanel/m_ExpCount"));
            Assert.True(TestGame.IsOpen(UIID.BonusPanel));
            // Dropped from rest onto the first gear, the star meets tooth after tooth until it bursts.
            star.transform.position = new Vector3(0, 6, 0);
            star.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            long paid = 0;
            // Steps at most 300 frames of 1/30 s, which is ten seconds, and stops as soon as the
            // star is gone. When the loop ends, paid holds only the gold of the last frame, the
            // one in which the star burst.
            for (int i = 0; i < 300 && star.gameObject.activeInHierarchy; i++)
            {
                long gold = TestGame.player.GetGoldCount();
                Player.Run(1f / 30);
                paid = TestGame.player.GetGoldCount() - gold;
            }

            Assert.False(star.gameObject.activeInHierarchy);
            // The burst must pay at least 20 stars at the starting price of 5.
            Assert.True(paid >= 20 * 5);
        }

        [Fact]
        public void LevelUpStarCutByTheCutEdgeBursts()
        {
            LevelUpStar star = LevelUp();
            long gold = TestGame.player.GetGoldCount();

            // The trigger is raised by hand, so the cut happens at once and no gear teeth can pay
            // anything first.
            Player.SendMessage(TestGame.World("CutEdge").gameObject, "OnTriggerEnter2D", star.GetComponent<Collider2D>());

            Assert.False(star.gameObject.activeInHierarchy);
            Assert.Equal(gold + 20 * 5, TestGame.player.GetGoldCount());
        }

        [Fact]
        public void BonusButtonShowsAndItsDoubleButtonPaysTwice()
        {
            TestGame.Start();
            Transform button = TestGame.Find("HomePanel/m_BonusButton");
            // Waits up to 60 seconds, one at a time, for the bonus button to appear.
            for (int i = 0; i < 60 && !button.gameObject.activeSelf; i++)
            {
                Player.Run(1);
            }
            Assert.True(TestGame.Click("HomePanel/m_BonusButton"));
            Assert.Equal("$15,100", TestGame.Label("BonusPanel/m_GetCountLabel"));
            long gold = TestGame.player.GetGoldCount();

            Assert.True(TestGame.Click("BonusPanel/m_DoubleGet"));

            // The double button pays twice the $15,100 shown: 2 × 15100 = 30200.
            Assert.Equal(gold + 30200, TestGame.player.GetGoldCount());
            Assert.False(TestGame.IsOpen(UIID.BonusPanel));
            Player.Run(5);
            Assert.False(button.gameObject.activeSelf);
        }

        [Fact]
        public void BonusPanelClosesWithoutAReadyAd()
        {
            TestGame.Start(null, 1);

            // With this start the panel closes as soon as it opens, because no ad is ready.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BonusPanel);

            Assert.False(TestGame.IsOpen(UIID.BonusPanel));
        }

        [Fact]
        public void TimeAwayPaysStarPriceASecond()
        {
            TestGame.Start();
            Player.Pause();
            Player.Idle(120);
            Player.Resume();
            // The 120 seconds away pay 5 a second, the starting star price: 120 × 5 = 600.
            Player.Run(3);

            Assert.True(TestGame.IsOpen(UIID.BackPanel));
            Assert.Equal("$600", TestGame.Label("BackPanel/m_GetCountLabel"));
            long gold = TestGame.player.GetGoldCount();
            Assert.True(TestGame.Click("BackPanel/m_NomalGet"));
            Assert.Equal(gold + 600, TestGame.player.GetGoldCount());
            Assert.False(TestGame.IsOpen(UIID.BackPanel));
        }

        [Fact]
        public void NoBackPanelAfterSixtySecondsOrLess()
        {
            TestGame.Start();
            Player.Pause();
            Player.Idle(60);
            Player.Resume();
            // Sixty seconds away is not enough, and even after six seconds of play no panel opens.
            Player.Run(6);

            Assert.False(TestGame.IsOpen(UIID.BackPanel));
        }

        [Fact]
        public void SavedPlayerIsRestoredOnTheNextStart()
        {
            // The string Start returns is passed back later to reload this game.
            string data = TestGame.Start();
            TestGame.player.AddGoldCount(100000);
            // Buying mining item 1 raises the star price from 5 to the 6 checked after reload.
            Assert.True(TestGame.Click("HomePanel/m_MiningListView/1/actionButton"));
            Assert.True(TestGame.Click("HomePanel/m_MachineListView/2/m_UnlockRoot/m_UnlockButton"));
            GearInfo gear = TestGame.player.GetGearInfoList()[1];
            gear.GetHandlerByKey(UpgradeKey.ToothCount).ProcessClickAction();
            TestGame.player.UnlockNewBody(2);
            gear.SetBodyID(2);
            TestGame.player.AddExp();
            TestGame.player.AddDestoryCount(3);
            TestGame.player.AddAdCount();
            TestGame.player.SetGradeState(true);
            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/0/skillActionButton"));
            // An item whose id has left the table stays in the save and does not stop the load.
            TestGame.player.GetUpgradeInfoList().Insert(0, new UpgradeInfo { m_ItemID = 99 });
            // Gold is read after every purchase, so the reload must keep exactly this amount.
            long gold = TestGame.player.GetGoldCount();
            Player.Quit();

            TestGame.Start(data, 0.1f);

            Assert.Equal(gold, TestGame.player.GetGoldCount());
            Assert.Equal(6, ((IntUpgradeHandler)TestGame.player.GetHandlerByKey(UpgradeKey.StarPrice)).effectValue);
            Assert.Equal(3, TestGame.World("GearRoot").childCount);
            // After the tooth-count upgrade, the second gear carries 8 children.
            Assert.Equal(8, TestGame.World("GearRoot/1").childCount);
            Assert.Equal("gear-2", TestGame.World("GearRoot/1").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(1 / 40.0, TestGame.player.GetCurrentExp(), 4);
            Assert.Equal("3", TestGame.player.GetTotalDestoryCount());
            Assert.Equal(2, TestGame.player.GetAdCount());
            Assert.Equal(2, TestGame.player.GetDiamondCount());
            Assert.True(TestGame.player.GetGradeState());
            Assert.Equal(SkillHandler.SkillState.Actived, ((SkillHandler)TestGame.player.GetHandlerByKey(UpgradeKey.SuperMode)).skillState);
        }
    }
}
