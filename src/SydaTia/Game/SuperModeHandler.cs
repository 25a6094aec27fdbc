/*
 * Five-minute skill that makes two +1 AddMultipleValue calls on gear rotate speed when activated
 * and two -1 calls when it finishes, so activation and finish stay balanced.
 */
using Qarth;

namespace SydaTia.Game
{
    public class SuperModeHandler : SkillHandler
    {
        public SuperModeHandler() { }

        protected override void OnSkillActive()
        {
            SimulationValueControl.S.gearRotateSpeed.AddMultipleValue(1);
            SimulationValueControl.S.gearRotateSpeed.AddMultipleValue(1);
        }

        protected override void OnSkillFinish()
        {
            SimulationValueControl.S.gearRotateSpeed.AddMultipleValue(-1);
            SimulationValueControl.S.gearRotateSpeed.AddMultipleValue(-1);
        }

        public override int lastMinute
        {
            get { return 5; }
        }
    }
}
