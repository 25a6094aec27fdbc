/*
 * One upgrade row bound to an UpgradeHandler. Its price, state sprite and value labels redraw
 * whenever the handler raises any of its four events. The row also polls each frame for changes in
 * isActionAble. Binding and unbinding are paired so a row is never subscribed twice and a
 * destroyed row is not left on the handler's events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeItem : MonoBehaviour
    {
        [SerializeField] private Button m_ActionButton;
        [SerializeField] private Image m_ButtonStateImage;
        [SerializeField] private Text m_NameLabel;
        [SerializeField] private Text m_ShowValueLabel;
        [SerializeField] private Text m_PriceLabel;
        private GearInfo m_Info;
        private UpgradeHandler m_Handler;
        private UpgradeButtonHolderPanel m_Panel;

        public void SetData(UpgradeButtonHolderPanel Panel, UpgradeHandler handler)
        {
            // The panel is stored even when the handler is unchanged, so the sprite lookups use
            // the latest panel.
            m_Panel = Panel;
            // Rebinding the same handler would add every listener a second time, so it returns
            // early. After UnBindHandler clears m_Handler, the same handler binds again.
            if(m_Handler == handler)
            {
                return;
            }
            UnBindHandler();
            m_Handler = handler;
            BindHandler();
            InitUI();
        }

        void InitUI()
        {
            m_NameLabel.text = TDLanguageTable.Get(m_Handler.data.title);
            UpdateUI();
        }

        internal void BindHandler()
        {
            if (m_Handler != null) {
                m_Handler.On_ActionStateUpdateEvent += OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent += OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent += OnHandlerEffectValueUpdate;
                m_Handler.On_SkillTimeTickEvent += OnHandlerTimeTickEvent;
            }
        }

        internal void UnBindHandler()
        {
            if (null != m_Handler) {
                m_Handler.On_ActionStateUpdateEvent -= OnHandlerActionStateUpdate;
                m_Handler.On_PriceUpdateEvent -= OnHandlerPriceUpdate;
                m_Handler.On_ValueUpdateEvent -= OnHandlerEffectValueUpdate;
                m_Handler.On_SkillTimeTickEvent -= OnHandlerTimeTickEvent;
                // Clearing the field lets the next SetData with the same handler rebind instead of
                // returning early.
                m_Handler = null;
            }
        }

        void OnDestroy()
        {
            UnBindHandler();
        }

        void OnHandlerActionStateUpdate()
        {
            UpdateUI();
        }

        void OnHandlerPriceUpdate()
        {
            UpdateUI();
        }

        void OnHandlerEffectValueUpdate()
        {
            UpdateUI();
        }

        void OnHandlerTimeTickEvent(int obj)
        {
            UpdateUI();
        }

        void Awake()
        {
            m_ActionButton.onClick.AddListener(OnClickActionButton);
        }

        void OnClickActionButton()
        {
            if(null == m_Handler)
            {
                return;
            }
            m_Handler.ProcessClickAction();
        }

        void Update() {
            // isActionAble may change without an event, for example as gold changes, so a mismatch
            // with the button's enabled state forces a redraw.
            if (m_Handler != null && m_Handler.isActionAble != m_ActionButton.enabled) {
                UpdateUI();
            }
        }

        void UpdateUI() {
            // At max level the label reads "Max Level" and the method returns early. The button's
            // enabled state and the value label keep whatever they last showed.
            if (m_Handler.isMaxLevel) {
                m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-1");
                m_PriceLabel.text = "Max Level";
                return;
            }
            m_ActionButton.enabled = m_Handler.isActionAble;
            if (m_Handler.isActionAble)
            {
                m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-2");
            }
            else
            {
                m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-1");
            }
            m_PriceLabel.text = BigIntToShortHelper.BigToShortString(m_Handler.info.GetPrice());
            m_ShowValueLabel.text = m_Handler.GetDisplayEffectValue(true) + TDLanguageTable.Get(m_Handler.data.unitDisplay);
        }
    }
}
