/*
 * Module exposing StartGuide, which begins GuideMgr tracking only when AppConfig enables guides.
 * Its awake hook does nothing.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideModule : AbstractModule
    {

        public GuideModule()
        {

        }

        public void StartGuide()
        {
            // 某些情况不需要引导
            if (!AppConfig.S.isGuideActive) return;

            TMonoSingleton<GuideMgr>.S.StartGuideTrack();
        }

        protected override void OnComAwake()
        {
            // do nothing.
        }
    }
}
