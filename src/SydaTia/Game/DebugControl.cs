using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// What HomePanel's debug button drives besides gold and level.
    /// </summary>
    public class DebugControl : TMonoSingleton<DebugControl>
    {
        public void ChangeBg()
        {
            BackgroundMgr.S.ChangeBg();
        }
    }
}
