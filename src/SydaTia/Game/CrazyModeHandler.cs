/*
 * Timed skill that sets GameplayMgr's crazy-mode flag while active and clears it when the skill
 * finishes, with a five-minute active phase.
 */
namespace SydaTia.Game
{
    public class CrazyModeHandler : SkillHandler
    {
        public CrazyModeHandler() { }

        protected override void OnSkillActive()
        {
            GameplayMgr.S.isCrazyMode = true;
        }

        protected override void OnSkillFinish()
        {
            GameplayMgr.S.isCrazyMode = false;
        }

        public override int lastMinute
        {
            get { return 5; }
        }
    }
}
