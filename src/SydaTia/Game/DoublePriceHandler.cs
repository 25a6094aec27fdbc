/*
 * Five-minute timed skill that passes +1 to the star price's AddMultipleValue when activated and
 * -1 when it finishes, so every activation is balanced by its finish.
 */
using Qarth;

namespace SydaTia.Game
{
    public class DoublePriceHandler : SkillHandler
    {
        public DoublePriceHandler() { }

        protected override void OnSkillActive()
        {
            SimulationValueControl.S.starPrice.AddMultipleValue(1);
        }

        protected override void OnSkillFinish()
        {
            SimulationValueControl.S.starPrice.AddMultipleValue(-1);
        }

        public override int lastMinute
        {
            get { return 5; }
        }
    }
}
