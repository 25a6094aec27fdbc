/*
 * On each open, runs the GearCount upgrade action and then displays the last gear in the player's
 * gear list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;

namespace SydaTia.Game
{
    public class GiftPanel : UpgradeButtonHolderPanel
    {
        [SerializeField] private GearImage m_GearImage;
        [SerializeField] private Button m_CloseButton;
        private GearInfo m_GearInfo;

        protected override void OnUIInit()
        {
            m_CloseButton.onClick.AddListener(CloseSelfPanel);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.GearCount).ProcessClickAction(true);
            // This reads the list after the action has run. An empty list makes the index -1 and
            // throws.
            m_GearInfo = DataClassHandler<PlayerInfo>.data.GetGearInfoList()[DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count - 1];
            m_GearImage.SetGearImage(m_GearInfo, 0, this);
        }
    }
}
