/*
 * First startup step. It initialises the resource manager and app config and seeds the random
 * helper from the clock, finishing within OnBegin.
 */
using System;
using Qarth;

namespace SydaTia.Game
{
    public class InitEnvironmentNode : ExecuteNode
    {

        public InitEnvironmentNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);
            TMonoSingleton<ResMgr>.S.InitResMgr();
            AppConfig.S.InitAppConfig();
            // The long-to-int cast keeps only the low 32 bits of the ticks, so the seed can be
            // negative.
            RandomHelper.seed = (int)DateTime.Now.Ticks;
            if (AppConfig.S.dumpToFile)
            {
            }
            isFinish = true;
        }

    }
}
