/*
 * Checks the home panel's upgrade rows. A gravity purchase charges gold, changes Physics2D gravity
 * and updates its labels. Unlocking a machine row adds a gear, widens the camera and advances the
 * list. A row the player cannot afford refuses, and rows stop at a level requirement or at their
 * maximum.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class UpgradeTests
    {
        const string Gravity = "HomePanel/m_MiningListView/2/";
        const string StoneProduction = "HomePanel/m_MiningListView/0/";

        [Fact]
        public void PurchaseChargesGoldAndAppliesItsEffect()
        {
            TestGame.Start();
            // Adds the difference so the balance is exactly 1000, whatever the starting gold.
            TestGame.player.AddGoldCount(1000 - TestGame.player.GetGoldCount());

            Assert.True(TestGame.Click(Gravity + "actionButton"));

            // The first gravity level costs 100, sets gravity y to -5, shows 5 and prices the next
            // level at 125.
            Assert.Equal(900, TestGame.player.GetGoldCount());
            Assert.Equal(-5f, Physics2D.gravity.y, 3);
            Assert.Equal("5", TestGame.Label(Gravity + "currentValueLabel"));
            Assert.Equal("125", TestGame.Label(Gravity + "priceLabel"));
        }

        [Fact]
        public void NewGearJoinsWorldCameraAndList()
        {
            TestGame.Start();
            Camera camera = Object.FindObjectOfType<Camera>();
            float size = camera.orthographicSize;
            TestGame.player.AddGoldCount(500);

            Assert.True(TestGame.Click("HomePanel/m_MachineListView/2/m_UnlockRoot/m_UnlockButton"));
            Player.Run(1);

            Transform gears = TestGame.World("GearRoot");
            Assert.Equal(3, gears.childCount);
            Assert.Equal(7, gears.GetChild(2).childCount);
            // The third gear lands at local x 5 with seven children, and the next unlock is priced
            // at 1.25K.
            Assert.Equal(5f, gears.GetChild(2).localPosition.x, 3);
            Assert.True(camera.orthographicSize > size);
            Assert.Equal("No. 3", TestGame.Label("HomePanel/m_MachineListView/2/m_NormalRoot/m_TitleLabel"));
            Assert.Equal("1.25K", TestGame.Label("HomePanel/m_MachineListView/3/m_UnlockRoot/m_PriceLabel"));
        }

        [Fact]
        public void UnaffordableRowRefusesAndKeepsGold()
        {
            TestGame.Start();
            TestGame.player.AddGoldCount(50 - TestGame.player.GetGoldCount());
            Player.Run(0.1f);
            long gold = TestGame.player.GetGoldCount();

            Assert.False(TestGame.Click(Gravity + "actionButton"));
            Assert.Equal(gold, TestGame.player.GetGoldCount());
        }

        [Fact]
        public void RowNeedingAHigherLevelIsLockedAndMaxLevelShowsMax()
        {
            TestGame.Start();
            TestGame.player.AddGoldCount(1000000);
            // After nine purchases on each row, stone production requires level 2 and gravity is
            // at its maximum; both refuse further clicks.
            for (int i = 0; i < 9; i++)
            {
                Assert.True(TestGame.Click(StoneProduction + "actionButton"));
                Assert.True(TestGame.Click(Gravity + "actionButton"));
            }

            Assert.Equal("Require Level 2", TestGame.Label(StoneProduction + "lockModelDesLabel"));
            Assert.False(TestGame.Click(StoneProduction + "actionButton"));
            Assert.Equal("Max", TestGame.Label(Gravity + "lockModelDesLabel"));
            Assert.False(TestGame.Click(Gravity + "actionButton"));

            // A row that is gone no longer answers a level-up.
            UpgradeButton gone = TestGame.Find("HomePanel/m_MiningListView/2").GetComponent<UpgradeButton>();
            Object.Destroy(gone.gameObject);
            // Clearing the title after Destroy lets the check below see whether the level-up still
            // refreshes this row.
            gone.titleLabel.text = string.Empty;
            TestGame.player.AddLevel();
            Assert.Equal(string.Empty, gone.titleLabel.text);
        }
    }
}
