/*
 * One cell of the machine list, in one of two layouts. A built gear shows its GearImage and a "No.
 * n" title, and its button opens the gear upgrade panel with that gear. The unlock slot shows the
 * GearCount upgrade's price, and its button runs that handler's click action. SetMachineData
 * switches between the two roots and toggles which button takes clicks. Update polls the handler's
 * isActionAble and swaps the unlock button sprite only when it changes.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MachineButton : UListItemView
    {
        public Button m_UpgradeButton;
        public Button m_UnlockButton;
        [SerializeField] private GearImage m_Image;
        [SerializeField] private Image m_UnlockStateButton;
        [SerializeField] private Image m_NormalImage;
        [SerializeField] private Text m_TitleLabel;
        [SerializeField] private Text m_PriceLabel;
        [SerializeField] private Transform m_NormalRoot;
        [SerializeField] private Transform m_UnlockRoot;
        private GearInfo m_Info;
        private int m_Index;
        private UpgradeHandler m_Handler;
        /// <summary>
        /// Last isActionAble value seen. Update compares against it so the sprite is reassigned
        /// only on a change.
        /// </summary>
        private bool m_Interactable;
        private UpgradeButtonHolderPanel m_HolderPanel;
        private void Awake()
        {
            m_UnlockButton.onClick.AddListener(OnClickUnlockButton);
            m_UpgradeButton.onClick.AddListener(OnClickUpgradeButton);
        }

        public void SetMachineData(GearInfo info, int index, UpgradeButtonHolderPanel panel, bool isNull = false)
        {
            m_HolderPanel = panel;
            m_NormalImage.sprite = panel.FindSprite("ui-button-2");
            // Both layouts keep the GearCount handler, so Update keeps polling it even in a gear
            // cell.
            m_Handler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.GearCount);
            if (isNull)
            {
                m_NormalRoot.gameObject.SetActive(false);
                m_UnlockRoot.gameObject.SetActive(true);
                m_UnlockButton.enabled = true;
                m_UpgradeButton.enabled = false;
                m_Info = null;
                // Uses the cached m_Interactable. A stale value is corrected by the next Update
                // that sees a different isActionAble.
                SetUnlockButtonSprite();
                m_PriceLabel.text = m_Handler.info.GetDisplayPriceValue(true).ToString();
            }
            else
            {
                m_NormalRoot.gameObject.SetActive(true);
                m_UnlockRoot.gameObject.SetActive(false);
                m_Info = info;
                m_Index = index;
                m_UnlockButton.enabled = false;
                m_UpgradeButton.enabled = true;
                
                m_Image.SetGearImage(info, index, m_HolderPanel);
                // Titles are 1-based, so index 0 shows "No. 1".
                m_TitleLabel.text = "No. " + (index + 1);
            }
        }

        public void OnClickUpgradeButton()
        {
            if(m_HolderPanel != null)
            {
                m_HolderPanel.PlayParticle(m_UpgradeButton.transform.position);
            }
            // Passes the bound GearInfo to the upgrade panel. In the unlock layout this button is
            // disabled and m_Info is null.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GearUpgradePanel, m_Info);
            TSingleton<EventSystem>.S.Send(EventID.OnOpenGearUpgradePanel);
        }

        public void OnClickUnlockButton()
        {
            if (m_Handler == null)
            {
                return;
            }
            if(m_HolderPanel != null)
            {
                m_HolderPanel.PlayParticle(m_UnlockButton.transform.position);
            }

            // The GearCount handler performs the unlock itself. This method only plays the
            // particle first when a panel is set.
            m_Handler.ProcessClickAction();
        }

        private void Update()
        {
            if (m_Handler != null && m_Interactable != m_Handler.isActionAble)
            {
                m_Interactable = m_Handler.isActionAble;
                SetUnlockButtonSprite();
            }
        }

        private void SetUnlockButtonSprite()
        {
            if (m_Interactable)
            {
                // Button background index 1 means the unlock can be bought now, and index 2 means
                // it cannot.
                m_UnlockStateButton.sprite = m_HolderPanel.GetButtonBgSprite(1);
            }
            else
            {
                m_UnlockStateButton.sprite = m_HolderPanel.GetButtonBgSprite(2);
            }
        }
    }
}
