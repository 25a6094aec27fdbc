/*
 * Holds the gameplay world and starts play on it. On awake it stores itself in S and takes the
 * GameplayRoot already in the scene, or loads and instantiates the GameplayRoot prefab. StartGame
 * then creates PlayerInfoMgr, sets up the shop, effects and background, opens the world panel,
 * starts the simulation and opens the home panel, in that order.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Puts the world into the scene when it awakes, and starts the game on it.
    /// </summary>
    public class GameplayMgr : AbstractModule
    {
        public static GameplayMgr S { get; private set; }

        public bool isCrazyMode;

        private GameplayRoot m_Root;

        protected override void OnComAwake()
        {
            S = this;

            m_Root = Object.FindObjectOfType<GameplayRoot>();
            if (m_Root == null)
            {
                GameObject prefab = ResLoader.Allocate("GameplayRoot").LoadSync("GameplayRoot") as GameObject;
                m_Root = Object.Instantiate(prefab).GetComponent<GameplayRoot>();
            }
        }

        public void StartGame()
        {
            new PlayerInfoMgr();

            m_Root.GetComponentInChildren<ShopModule>().Init();
            EffectControl.S.InitMgr();
            BackgroundMgr.S.Init();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldUIPanel);
            SimulationMgr.S.StartSimulate();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.HomePanel);
        }
    }
}
