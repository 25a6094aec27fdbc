using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// One gear of the player: its number, its skin and its own upgrades (the table's Gear items).
    /// Saved inside PlayerInfo.
    /// </summary>
    public class GearInfo : IDataClass
    {
        public int m_GearIndex;

        public int m_BodyId = 1;

        public List<UpgradeInfo> m_UpgradeInfoList;

        private const string m_BelongGroup = "Gear";

        private UpgradeInfoHelper m_InfoHelper;

        private Action m_OnBodyChange;

        public GearInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public GearInfo(int index) : this()
        {
            m_GearIndex = index;
        }

        /// <summary>
        /// Binds the handlers once; a second call keeps them, so that their listeners stay.
        /// </summary>
        public void Init()
        {
            if (m_InfoHelper != null)
            {
                return;
            }

            if (m_UpgradeInfoList == null)
            {
                m_UpgradeInfoList = new List<UpgradeInfo>();
            }

            m_InfoHelper = new UpgradeInfoHelper(m_BelongGroup, m_UpgradeInfoList);

            if (m_InfoHelper.InitAsTable())
            {
                SetDataDirty();
            }
        }

        public List<UpgradeInfo> GetUpgradeInfoList()
        {
            return m_UpgradeInfoList;
        }

        public UpgradeHandler GetHandlerByKey(string key)
        {
            return m_InfoHelper.GetHandlerByKey(key);
        }

        public int GetGearIndex()
        {
            return m_GearIndex;
        }

        public int GetBodyID()
        {
            return m_BodyId;
        }

        public void SetBodyID(int id)
        {
            m_BodyId = id;
            SetDataDirty();

            if (m_OnBodyChange != null)
            {
                m_OnBodyChange();
            }
        }

        /// <summary>
        /// The skin carries the tooth icon, so the tooth goes with the body.
        /// </summary>
        public int GetToothID()
        {
            return m_BodyId;
        }

        public void RegisterBodyChangeEvent(Action listener)
        {
            m_OnBodyChange += listener;
        }

        public void UnregisterBodyChangeEvent(Action listener)
        {
            m_OnBodyChange -= listener;
        }
    }
}
