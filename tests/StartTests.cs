/*
 * Checks that a fresh start passes the logo panel and reaches home with new-player values: 100
 * gold, level 1 and 0 of 40 experience. The first mining and machine rows carry their names, the
 * third machine row is locked at 500, and two gears sit under GearRoot.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesHomeWithNewPlayerValues()
        {
            TestGame.Start();

            Assert.False(TestGame.IsOpen(UIID.LogoPanel));
            Assert.True(TestGame.IsOpen(UIID.WorldUIPanel));
            Assert.Equal("$100", TestGame.Label("HomePanel/m_GoldLabel"));
            Assert.Equal("1", TestGame.Label("HomePanel/m_LevelLabel"));
            Assert.Equal("0/40", TestGame.Label("HomePanel/m_ExpCount"));
            Assert.Equal("Stone Production", TestGame.Label("HomePanel/m_MiningListView/0/titleLabel"));
            Assert.Equal("No. 2", TestGame.Label("HomePanel/m_MachineListView/1/m_NormalRoot/m_TitleLabel"));
            Assert.Equal("500", TestGame.Label("HomePanel/m_MachineListView/2/m_UnlockRoot/m_PriceLabel"));
            Transform gearRoot = TestGame.World("GearRoot");
            Assert.Equal(2, gearRoot.childCount);
            Assert.Equal(7, gearRoot.GetChild(1).childCount);
        }
    }
}
