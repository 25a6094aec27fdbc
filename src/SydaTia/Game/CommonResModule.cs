/*
 * Module that, on awake, runs a blocking LoadSync on the shared ResHolder's loader.
 */
using Qarth;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        public CommonResModule()
        {
        }

        protected override void OnComAwake()
        {
            TSingleton<ResHolder>.S.loader.LoadSync();
        }

        private void HolderCommondAudio()
        {
        }
    }
}
