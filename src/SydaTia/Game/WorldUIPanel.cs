/*
 * Owns the pool of floating gold texts and the text they show. On UI init it publishes itself as
 * S, creates the pool, and keeps a cached price string, value and doubled flag. These cached
 * values are recomputed whenever the StarPrice upgrade or the simulated star price changes.
 * ShowCollectorText takes a text from the pool and starts it over a target, and GoldFlyHandler
 * calls RecyleGoldFlyText when its animation ends.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class WorldUIPanel : AbstractPanel
	{
        /// <summary>
        /// Set in OnUIInit; GoldFlyHandler reaches the pool through it.
        /// </summary>
        public static WorldUIPanel S;
        [SerializeField]
        private GoldFlyHandler m_GoldFlyHandler;
        [SerializeField]
        private Transform m_GoldTextRoot;

        private GameObjectPool m_GoldTextPool = null;
        private IntUpgradeHandler m_Handler;
        string m_DisplayPriceString;
        long m_DisplayPriceValue;
        bool m_DisplayPriceBool;
        protected override void OnUIInit()
		{
            S = this;
            m_GoldTextPool = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("GoldFlyText", m_GoldFlyHandler.gameObject, 100, 8);
            m_GoldTextPool.maxCreateCount = 20;
            m_Handler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.StarPrice)
                as IntUpgradeHandler;

            m_Handler.On_ValueUpdateEvent += UpdateDisplayPrice;
            TSingleton<SimulationValueControl>.S.starPrice.On_ValueUpdateEvent += UpdateDisplayPrice;
            // Computed once now so the cached values exist before either event fires.
            UpdateDisplayPrice();

        }

        public void ShowCollectorText(Transform target)
        {
            if (m_GoldTextPool == null)
            {
                return;
            }

            GameObject go = m_GoldTextPool.Allocate();
            
            if (go == null)
            {
                return;
            }

            GoldFlyHandler handler = go.GetComponent<GoldFlyHandler>();
            handler.transform.SetParent(m_GoldTextRoot);

            if (target != null)
            {
                handler.Show(m_DisplayPriceValue,m_DisplayPriceString, target.position, m_DisplayPriceBool);
            }
            else
            {
                // With no target, the text goes straight back to the pool instead of being shown.
                m_GoldTextPool.Recycle(go);
            }
        }

        public void RecyleGoldFlyText(GoldFlyHandler handler)
        {
            m_GoldTextPool.Recycle(handler.gameObject);
        }

        protected void UpdateDisplayPrice()
        {
            // For example, effectValue 5 and a star price of 3 give "5 X 3", value 15 and a green
            // label; a star price of 1 gives "5", value 5 and a white label.
            if (TSingleton<SimulationValueControl>.S.starPrice.value > 1)
            {
                m_DisplayPriceString = m_Handler.effectValue.ToString()+" X "+ TSingleton<SimulationValueControl>.S.starPrice.value;
                m_DisplayPriceValue = (long)(m_Handler.effectValue * TSingleton<SimulationValueControl>.S.starPrice.value);
                m_DisplayPriceBool = true;
            }
            else
            {
				m_DisplayPriceValue = (long)(m_Handler.effectValue * TSingleton<SimulationValueControl>.S.starPrice.value);
				m_DisplayPriceString = m_DisplayPriceValue.ToString();
                m_DisplayPriceBool = false;
            }
        }
    }
}
