/*
 * Drives the stone and star simulation. StartSimulate publishes the instance through S, fetches
 * the stone-production and star-price handlers, builds the object pools and subscribes to player
 * level-up. Each Update accumulates fractional stone output from the production effect and trims
 * the stone root when it is crowded. It then spawns whole stones at random x positions along the
 * top edge. AddStar spawns a star and credits gold from the price effect times the simulation star
 * price, and each level-up drops a batch of level-up stars.
 */
using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class StoneControl : ISimulateControl
    {
        /// <summary>
        /// Assigned in StartSimulate, so S is null until then.
        /// </summary>
        static StoneControl s_Instance;

        [SerializeField] protected Transform m_StoneRoot;
        [SerializeField] protected Transform m_LeftEdge;
        [SerializeField] protected Transform m_RightEdge;
        [SerializeField] protected Transform m_TopEdge;

        [SerializeField] protected Transform m_LevelUpRoot;

        FloatUpgradeHandler m_StoneProductionHandler;
        IntUpgradeHandler m_PriceHandler;
        /// <summary>
        /// Stones owed so far. Production per second times frame time accumulates here, and only
        /// whole units are spawned.
        /// </summary>
        float m_StonePrecent;

        /// <summary>
        /// Three pools built from Stone0 to Stone2 and indexed by stone state; Update always spawns
        /// from index 2.
        /// </summary>
        GameObjectPool[] m_StonePools;

        GameObjectPool m_StarPools;
        GameObjectPool m_LevelUpStarPools;

        public StoneControl() { }

        public static StoneControl S { get { return s_Instance; } }

        public override void StartSimulate()
        {
            s_Instance = this;

            m_StoneProductionHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.StoneProduction) as FloatUpgradeHandler;

            m_PriceHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.StarPrice) as IntUpgradeHandler;

            InitStonePool();

            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, CreateLevelUpStar);
        }

        /// <summary>
        /// Pairs with the Register call in StartSimulate.
        /// </summary>
        protected void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnPlayerLevelUp, CreateLevelUpStar);
        }

        /// <summary>
        /// state indexes m_StonePools and must be 0 to 2. These stones go under m_LevelUpRoot, so
        /// they count toward the cap checked in Update.
        /// </summary>
        public void AddStone(int state, Vector3 position)
        {
            var stone = m_StonePools[state].Allocate();
            stone.transform.SetParent(m_LevelUpRoot);
            stone.transform.position = position;
        }

        public void AddStar(Vector3 position)
        {
            var star = m_StarPools.Allocate();
            star.transform.SetParent(m_StoneRoot);
            star.transform.position = position;
            star.layer = 15;
            // If the product is fractional, the cast truncates it toward zero before the gold is
            // credited.
            DataClassHandler<PlayerInfo>.data.AddGoldCount((long)(m_PriceHandler.effectValue * SimulationValueControl.S.starPrice.value));
        }

        protected void Update()
        {
            // Skipped until StartSimulate finds a FloatUpgradeHandler for stone production; a
            // handler of any other type gives null from the as cast.
            if (m_StoneProductionHandler == null) return;

            CheckIsOverLoad();

            // Example: an effect of 2.0 at 0.016 s per frame adds 0.032 per frame, so the first
            // stone spawns on the 32nd frame.
            m_StonePrecent += m_StoneProductionHandler.effectValue * Time.deltaTime;

            if (m_StonePrecent < 1) return;

            // At item level 5, once the level-up root holds 15 or more children, the owed amount
            // is discarded rather than carried over.
            if (m_LevelUpRoot.childCount >= (10 + m_StoneProductionHandler.info.GetItemLevel()))
            {
                m_StonePrecent = 0;
                return;
            }

            // Whole stones are spawned and the remainder kept; for example, 2.3 spawns two stones
            // and leaves 0.3.
            int generateCount = (int)m_StonePrecent;
            m_StonePrecent -= generateCount;

            float rightEdge = m_RightEdge.transform.position.x;
            float leftEdge = m_LeftEdge.transform.position.x;
            float topEdge = m_TopEdge.transform.position.y;

            if (generateCount == 1)
            {
                AddStone(leftEdge, rightEdge, topEdge);
            }
            else
            {
                // Pre-decrementing and testing >= 0 runs the body exactly generateCount times.
                while ((--generateCount) >= 0)
                {
                    AddStone(leftEdge, rightEdge, topEdge);
                }
            }
        }

        /// <summary>
        /// At item level 8, 38 or more children under the stone root trigger 17 recycles of child
        /// 0. Stars from AddStar share this root, so they count toward the limit too.
        /// </summary>
        protected void CheckIsOverLoad()
        {
            if (m_StoneRoot.childCount >= (30 + m_StoneProductionHandler.info.GetItemLevel()))
            {
                for (int i = 0; i < (15 + (m_StoneProductionHandler.info.GetItemLevel() / 4)); ++i)
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_StoneRoot.GetChild(0).gameObject);
                }
            }
        }

        protected void AddStone(float leftEdge, float rightEdge, float topEdge)
        {
            var stone = m_StonePools[2].Allocate();
            stone.transform.SetParent(m_StoneRoot);
            stone.transform.position = new Vector3(RandomHelper.Range(leftEdge, rightEdge), topEdge, 0);
        }

        protected void CreateLevelUpStar(int key, params object[] param)
        {
            Vector3 startPosition = Vector3.zero;
            // Level mod 4 is clamped between 1 and the gear count minus 1. For example, level 7
            // with 3 gears gives 3, clamped to 2, and level 8 gives 0, raised to 1.
            var levelUpStarCount = Mathf.Clamp(DataClassHandler<PlayerInfo>.data.GetLevel() % 4, 1, DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count - 1);
            for (int i = 0; i < levelUpStarCount; ++i)
            {
                startPosition.x = RandomHelper.Range(m_LeftEdge.transform.position.x, m_RightEdge.transform.position.x);
                startPosition.y = m_TopEdge.transform.position.y;
                var star = m_LevelUpStarPools.Allocate();
                star.transform.SetParent(m_LevelUpRoot);
                star.transform.position = startPosition;
            }
        }

        /// <summary>
        /// Stone prefabs are loaded from the "Stone" loader by index, from Stone2 down to Stone0,
        /// into pools added to the shared pool group. The star and level-up star pools are then
        /// created from the same loader.
        /// </summary>
        protected void InitStonePool()
        {
            m_StonePools = new GameObjectPool[3];

            var resLoader = ResLoader.Allocate("Stone", null);
            for (int i = m_StonePools.Length - 1; i >= 0; --i)
            {
                var key = string.Format("Stone{0}", i);
                var go = resLoader.LoadSync(key) as GameObject;
                m_StonePools[i] = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool(key, go, 10000, 5, null);
                TMonoSingleton<GameObjectPoolMgr>.S.group.AddPool(m_StonePools[i]);
            }

            var starGo = resLoader.LoadSync("Star0") as GameObject;
            m_StarPools = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("Star0", starGo, 10000, 25, null);

            var levelUpStarGo = resLoader.LoadSync("LevelUpStar") as GameObject;
            m_LevelUpStarPools = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("LevelUpStar0", levelUpStarGo, 10, 2, null);

            TMonoSingleton<GameObjectPoolMgr>.S.group.AddPool(m_StarPools);
            TMonoSingleton<GameObjectPoolMgr>.S.group.AddPool(m_LevelUpStarPools);
        }
    }
}
