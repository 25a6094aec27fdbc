/*
 * Starts the game. On its first frame it registers the static panels, opens the logo panel and
 * adds a StartProcessModule; when that module reports it is finished, gameplay starts, the logo
 * closes and the guide begins. S returns the GameMgr already in the scene, or creates one.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start: shows the logo, runs the start process, then starts the game and the guide.
    /// </summary>
    public class GameMgr : AbstractModuleMgr
    {
        private static GameMgr s_Instance;

        public static GameMgr S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<GameMgr>() ?? new GameObject("GameMgr").AddComponent<GameMgr>();
                }
                return s_Instance;
            }
        }

        private void Start()
        {
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LogoPanel);

            StartProcessModule process = AddCom<StartProcessModule>();
            process.SetFinishListener(OnStartProcessFinish);
        }

        private void OnStartProcessFinish()
        {
            GameplayMgr.S.StartGame();
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);
            GetCom<GuideModule>().StartGuide();
        }
    }
}
