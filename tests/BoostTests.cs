/*
 * Checks the booster cycle: a prepared boost starts on click, shows its time left and changes a
 * simulation value while active. It then reverts, cools down and becomes prepared again. Other
 * tests cover the wave booster, a boost carried across a restart on the same data folder, and a
 * boost that cannot start before it is prepared.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class BoostTests
    {
        const string SuperMode = "HomePanel/m_BoosterListView/0/";
        const string DoublePrice = "HomePanel/m_BoosterListView/2/";

        /// <summary>
        /// Casts the player's handler for an upgrade key to SkillHandler so its state can be read.
        /// </summary>
        static SkillHandler Handler(string key)
        {
            return (SkillHandler)TestGame.player.GetHandlerByKey(key);
        }

        [Fact]
        public void BoostRunsItsFullCycleWithItsEffect()
        {
            TestGame.Start();
            Assert.Equal(SkillHandler.SkillState.Prepared, Handler(UpgradeKey.SuperMode).skillState);

            Assert.True(TestGame.Click(SuperMode + "skillActionButton"));
            // The label reads 04:59 straight after the click. The active span is over within 300
            // seconds, and the cooldown within a further 61.
            Assert.Equal("04:59", TestGame.Label(SuperMode + "skillTimeLabel"));
            Assert.Equal(3, SimulationValueControl.S.gearRotateSpeed.value);

            Player.Run(300);
            Assert.Equal(SkillHandler.SkillState.CoolDown, Handler(UpgradeKey.SuperMode).skillState);
            Assert.Equal(1, SimulationValueControl.S.gearRotateSpeed.value);
            Assert.False(TestGame.Click(SuperMode + "skillActionButton"));

            Player.Run(61);
            Assert.Equal(SkillHandler.SkillState.Prepared, Handler(UpgradeKey.SuperMode).skillState);
            Assert.True(TestGame.Find(SuperMode + "skillActionButton").GetComponent<UnityEngine.UI.Button>().enabled);
        }

        [Fact]
        public void WaveModeMakesTheGearsWave()
        {
            TestGame.Start();

            Assert.True(TestGame.Click("HomePanel/m_BoosterListView/1/skillActionButton"));
            Player.Run(0.1f);

            Assert.True(GameplayMgr.S.isCrazyMode);
            Assert.Equal(0.5f, SimulationValueControl.S.gearWaveHeight.value);
        }

        [Fact]
        public void BoostResumesAfterRestartWithItsTimeLeft()
        {
            string data = TestGame.Start();
            Assert.True(TestGame.Click(DoublePrice + "skillActionButton"));
            Player.Run(9.9f);
            Player.Quit();

            // Restarting on the saved folder with 0.1 seconds of startup, after 9.9 seconds of
            // use, leaves 04:49. That is ten seconds below the 04:59 shown just after a click.
            TestGame.Start(data, 0.1f);

            Assert.Equal(SkillHandler.SkillState.Actived, Handler(UpgradeKey.DoublePriceMode).skillState);
            Assert.Equal("04:49", TestGame.Label(DoublePrice + "skillTimeLabel"));
            Assert.Equal(2, SimulationValueControl.S.starPrice.value);
        }

        [Fact]
        public void BoostNeverStartsUnlessPrepared()
        {
            // After only one second of startup the booster is still in None. Neither the click nor
            // a direct ActiveSkill call moves it out of None or changes the rotate speed.
            TestGame.Start(null, 1);
            Assert.Equal(SkillHandler.SkillState.None, Handler(UpgradeKey.SuperMode).skillState);

            Assert.False(TestGame.Click(SuperMode + "skillActionButton"));
            Handler(UpgradeKey.SuperMode).ActiveSkill();

            Assert.Equal(SkillHandler.SkillState.None, Handler(UpgradeKey.SuperMode).skillState);
            Assert.Equal(1, SimulationValueControl.S.gearRotateSpeed.value);
        }
    }
}
