/*
 * Shows one gear with its upgrade rows and a scrolling list of skins to apply to it. OnPanelOpen
 * takes a GearInfo, fills the header and binds each fixed UpgradeItem to the matching upgrade
 * handler. The list view renders one SkinItem per skin table row. Closing broadcasts
 * OnCloseGearUpgradePanel, unbinds the rows and forgets the gear, so the next open rebinds
 * everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;

namespace SydaTia.Game
{
    public class GearUpgradePanel : UpgradeButtonHolderPanel
    {
        [SerializeField] private IUListView m_ListView;
        [SerializeField] private Button m_CloseButton;
        [SerializeField] private GearImage m_GearImage;
        [SerializeField] private Text m_NameLabel;
        [SerializeField] private UpgradeItem[] m_ItemList;
        private List<UpgradeInfo> m_UpgradeInfoList;
        private GearInfo m_GearInfo;

        public GearImage gearImage {
            get
            {
                return m_GearImage;
            }
        }

        protected override void OnOpen()
        {
            // A cancel event raised elsewhere closes this panel.
            RegisterEvent(EventID.OnCancleGearUpgrade, OnCancleGearUpgrade);
        }

        void OnCancleGearUpgrade(int key, params object[] param)
        {
            CloseSelfPanel();
        }

        protected override void OnUIInit()
        {
            m_CloseButton.onClick.AddListener(CloseSelfPanel);
            m_ListView.SetCellRenderer(OnCellRenderer);
        }

        protected void OnCellRenderer(Transform root, int index)
        {
            // Row index maps straight to TDSkinTable.dataList, matching the count set in
            // OnPanelOpen.
            root.GetComponent<SkinItem>().SetData(m_GearInfo, TDSkinTable.dataList[index], this);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // args[0] must be a GearInfo; anything else gives null, which throws on the next line.
            GearInfo info = args[0] as GearInfo;
            // Opening again with the same gear while open skips rebinding; the list is compared by
            // reference.
            if (info.GetUpgradeInfoList() == m_UpgradeInfoList)
            {
                return;
            }
            m_GearInfo = info;
            m_UpgradeInfoList = info.GetUpgradeInfoList();
            m_ListView.SetDataCount(TDSkinTable.count);
            UpdateUI();
            SetUpgradeItemData();
        }

        /// <summary>
        /// Rows drop their handler events on close so hidden rows stop refreshing; the next open
        /// binds them again, even for the same gear.
        /// </summary>
        protected override void OnClose()
        {
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnCloseGearUpgradePanel);
            for (int i = 0; i < m_ItemList.Length; i++)
            {
                m_ItemList[i].UnBindHandler();
            }
            m_UpgradeInfoList = null;
        }

        private void UpdateUI() {
            m_GearImage.SetGearImage(m_GearInfo, 0, this);
            m_NameLabel.text = "No. " + m_GearInfo.GetGearIndex();
        }

        private void SetUpgradeItemData() {
            for (int i = 0; i < m_ItemList.Length; i++) {
                // Item i binds to upgrade info i, so the gear's upgrade list needs at least as
                // many entries as m_ItemList.
                m_ItemList[i].SetData(this, m_UpgradeInfoList[i].GetHandler());
            }
        }
    }
}
