/*
 * List item view for one upgrade. SetUpgradeHandler binds it to an UpgradeHandler, subscribes to
 * that handler's state, price, value and skill-timer events, and picks a ButtonUpdater from the
 * handler's data. All redrawing then goes through that updater. The view also redraws on player
 * level-up and polls isActionAble each frame. Clicks are passed to the handler, with a particle
 * played on the holder panel when one is set.
 */
using UnityEngine;
using UnityEngine.UI;


using Qarth;
using Firebase.Analytics;

namespace SydaTia.Game
{
    public class UpgradeButton : IUListItemView
    {
        public Button detailInfoButton;
        public Image bg0;
        public Text titleLabel;
        public Text currentValueLabel;
        public Text valueUnitLabel;
        public Button actionButton;
        public Image actionButtonBg0;
        public Button skillActionButton;
        public Image skillActionButtonBg0;
        public Text priceLabel;
        public Text lockModelDesLabel;
        public Image upgradeImage;
        public Image adIcon;
        public Text skillTimeLabel;

        /// <summary>
        /// Null until SetUpgradeHandler runs; the click handlers and the per-frame check do nothing
        /// while it is null.
        /// </summary>
        protected UpgradeHandler m_Handler = null;
        protected ButtonUpdater m_Updater = null;
        protected UpgradeButtonHolderPanel m_HolderPanel = null;

        /// <summary>
        /// Last isActionAble value drawn, so Update can redraw only when it changes.
        /// </summary>
        protected bool m_IsActionAble = false;

        public UpgradeButtonHolderPanel holderPanel
        {
            get
            {
                return m_HolderPanel;
            }
        }

        public void SetUpgradeHandler(UpgradeButtonHolderPanel panel, UpgradeHandler handler)
        {
            // Rebinding the same handler is skipped, which also avoids subscribing its events
            // twice.
            if (m_Handler == handler)
            {
                return;
            }

            // The old handler is unsubscribed before the fields change; otherwise it would keep
            // redrawing this view after the view shows another upgrade.
            UnBindHandler();

            m_HolderPanel = panel;
            m_Handler = handler;

            BindHandler();

            // Chosen from the handler's data, so different upgrades can draw through different
            // updaters.
            m_Updater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
            // The 0 only fills UpdateUI's event-key parameter, which the method does not read.
            UpdateUI(0); 
        }

        /// <summary>
        /// Unbinding here stops a handler or the level-up event, which outlive this view, from
        /// calling into a destroyed object.
        /// </summary>
        protected void OnDestroy()
        {
            UnBindHandler();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnPlayerLevelUp, UpdateUI);
        }

        protected void BindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent += OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent += OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent += OnHandlerEffectValueUpdate;
                m_Handler.On_SkillTimeTickEvent += OnHandlerTimeTickEvent;
            }
        }

        protected void UnBindHandler()
        {
            if (m_Handler != null)
            {
                m_Handler.On_ActionStateUpdateEvent -= OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent -= OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent -= OnHandlerEffectValueUpdate;
                m_Handler.On_SkillTimeTickEvent -= OnHandlerTimeTickEvent;
            }
        }

        /// <summary>
        /// Shares the event-callback signature so it can be registered for OnPlayerLevelUp; it
        /// returns early until an updater is set.
        /// </summary>
        protected void UpdateUI(int key, params object[] param)
        {
            if (m_Updater == null)
            {
                return;
            }

            titleLabel.text = TDLanguageTable.Get(m_Handler.data.title);
            // Both buttons are hidden first, leaving the updater to show whichever one applies.
            actionButton.gameObject.SetActive(false);
            skillActionButton.gameObject.SetActive(false);

            m_Updater.UpdateButtonUI(this, m_Handler);
            // Recording the flag here stops the next Update from redrawing again for the same
            // state.
            m_IsActionAble = m_Handler.isActionAble;
        }

        protected void Awake()
        {
            actionButton.onClick.AddListener(OnClickActionButton);
            skillActionButton.onClick.AddListener(OnClickSkillActionButton);
            detailInfoButton.onClick.AddListener(OnClickDetailInfoButton);

            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, UpdateUI);
        }

        protected void Update()
        {
            // For example, if isActionAble goes from false to true without an event, this redraws
            // once and stores true, so later frames skip the redraw until the flag flips again.
            if (m_Handler != null && m_IsActionAble != m_Handler.isActionAble)
            {
                m_Updater.UpdateButtonUI(this, m_Handler);
                m_IsActionAble = m_Handler.isActionAble;
            }
        }

        protected void OnClickActionButton()
        {
            if (m_Handler == null)
            {
                return;
            }

            if (m_HolderPanel != null)
            {
                m_HolderPanel.PlayParticle(this.actionButton.transform.position);
            }

            m_Handler.ProcessClickAction();
        }

        protected void OnClickSkillActionButton()
        {
            if (m_Handler == null)
            {
                return;
            }

            if (m_HolderPanel != null)
            {
                m_HolderPanel.PlayParticle(this.skillActionButton.transform.position);
            }

            // Triggers the same handler action as the main button; only the particle position
            // differs.
            m_Handler.ProcessClickAction();
        }

        protected void OnClickDetailInfoButton()
        {
        }

        protected void OnHandlerActionStateUpdate()
        {
            m_Updater.UpdateButtonUI(this, m_Handler);
        }

        protected void OnHandlerPriceUpdate()
        {
            m_Updater.UpdateButtonUI(this, m_Handler);
        }

        protected void OnHandlerEffectValueUpdate()
        {
            m_Updater.UpdateButtonUI(this, m_Handler);
        }

        /// <summary>
        /// The per-second tick rewrites only the timer label, not the whole button.
        /// </summary>
        protected void OnHandlerTimeTickEvent(int second)
        {
            skillTimeLabel.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(second);
        }
    }
}
