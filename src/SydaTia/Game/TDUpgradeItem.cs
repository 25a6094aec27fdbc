/*
 * Holds one row of the upgrade_item table with 19 columns. ReadRow fills the fields through the
 * GetFieldHeadIndex map, and TDUpgradeItemTable stores each row by id. The initial value and the
 * value factor arrive as strings; initValueFloat and valueFactorFloat parse them on first read and
 * cache the float in a companion field.
 */
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
	#region TDUpgradeItem

	/// Represents table upgrade_item
	public class TDUpgradeItem
	{
		#region common members
	
		// Id
		private EInt m_Id = 0;

		// 键
		private string m_Key = null;

		// 归属
		private string m_Belong = null;

		// 组别
		private EInt m_Group = 0;

		// 效果处理器
		private string m_Handler = null;

		// 刷新按钮
		private string m_ButtonUpdater = null;

		// 标题
		private string m_Title = null;

		// 图标
		private string m_Icon = null;

		// 显示单位
		private string m_UnitDisplay = null;

		// 时长
		private EInt m_Duration = 0;

		// 最大等级
		private EInt m_MaxLevel = 0;

		// 初始值
		private string m_InitValue = null;
		/// <summary>
		/// -1 marks the float as not parsed yet; the getter replaces it on first read.
		/// </summary>
		private float m_InitValueFloat = -1f;

		// 价值因子
		private string m_ValueFactor = null;
		/// <summary>
		/// Same -1 not-parsed marker as m_InitValueFloat, for valueFactorFloat.
		/// </summary>
		private float m_ValueFactorFloat = -1f;

		// 等级需求
		private bool m_ReqLevel = false;

		// 解锁等级
		private EInt m_UnlockLevel = 0;

		// 单项限制等级
		private EInt m_ItemLimitLevel = 0;

		// 全局限制等级
		private EInt m_GameLimitLevel = 0;

		// 等级一价值系数
		private EInt m_PriceFactorLevel1 = 0;

		// 初始价值
		private EInt m_InitPrice = 0;
		

		public TDUpgradeItem() {}
	
		public void Reset()
		{
		}

		#endregion

		#region AccessObjectData

        public float initValueFloat
        {
            get
            {
                // Any negative cache counts as unparsed, so a column holding for example "-2" is
                // parsed again on every read, while "1.5" is parsed once and kept.
                if (m_InitValueFloat < 0)
                {
                    // A null or empty column gives 0, and 0 is cached because it is not negative.
                    if (string.IsNullOrEmpty(m_InitValue))
                    {
                        m_InitValueFloat = 0;
                    }
                    else
                    {
                        // float.Parse uses the current culture's number format and throws
                        // FormatException on text it cannot read.
                        m_InitValueFloat = float.Parse(m_InitValue);
                    }
                }
                return m_InitValueFloat;
            }
        }
        public float valueFactorFloat
        {
            get
            {
                // Same caching rule as initValueFloat: parsed once unless the result is negative,
                // and 0 when the column is empty.
                if (m_ValueFactorFloat < 0)
                {
                    if (string.IsNullOrEmpty(m_ValueFactor))
                    {
                        m_ValueFactorFloat = 0;
                    }
                    else
                    {
                        m_ValueFactorFloat = float.Parse(m_ValueFactor);
                    }
                }
                return m_ValueFactorFloat;
            }
        }
        /// Id
        public int id 
		{
			get	{ return m_Id; }
		}

		/// 键
		public string key 
		{
			get	{ return m_Key; }
		}

		/// 归属
		public string belong 
		{
			get	{ return m_Belong; }
		}

		/// 组别
		public int group 
		{
			get	{ return m_Group; }
		}

		/// 效果处理器
		public string handler 
		{
			get	{ return m_Handler; }
		}

		/// 刷新按钮
		public string buttonUpdater 
		{
			get	{ return m_ButtonUpdater; }
		}

		/// 标题
		public string title 
		{
			get	{ return m_Title; }
		}

		/// 图标
		public string icon 
		{
			get	{ return m_Icon; }
		}

		/// 显示单位
		public string unitDisplay 
		{
			get	{ return m_UnitDisplay; }
		}

		/// 时长
		public int duration 
		{
			get	{ return m_Duration; }
		}

		/// 最大等级
		public int maxLevel 
		{
			get	{ return m_MaxLevel; }
		}

		/// 初始值
		public string initValue 
		{
			get	{ return m_InitValue; }
		}

		/// 价值因子
		public string valueFactor 
		{
			get	{ return m_ValueFactor; }
		}

		/// 等级需求
		public bool reqLevel 
		{
			get	{ return m_ReqLevel; }
		}

		/// 解锁等级
		public int unlockLevel 
		{
			get	{ return m_UnlockLevel; }
		}

		/// 单项限制等级
		public int itemLimitLevel 
		{
			get	{ return m_ItemLimitLevel; }
		}

		/// 全局限制等级
		public int gameLimitLevel 
		{
			get	{ return m_GameLimitLevel; }
		}

		/// 等级一价值系数
		public int priceFactorLevel1 
		{
			get	{ return m_PriceFactorLevel1; }
		}

		/// 初始价值
		public int initPrice 
		{
			get	{ return m_InitPrice; }
		}


		#endregion
		
		#region Parse
		public void ReadRow(Qarth.DataStreamReader dataR, int[] filedIndex)
		{
			int field =0 ;
			// Each field position from the reader is translated through filedIndex; codes outside
			// 0 to 18 are not read into any field.
			while ((field = dataR.MoreFieldOnRow())>=0)
			{
				switch(filedIndex[field])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Key = dataR.ReadString();
						break;
					case 2:
						m_Belong = dataR.ReadString();
						break;
					case 3:
						m_Group = dataR.ReadInt();
						break;
					case 4:
						m_Handler = dataR.ReadString();
						break;
					case 5:
						m_ButtonUpdater = dataR.ReadString();
						break;
					case 6:
						m_Title = dataR.ReadString();
						break;
					case 7:
						m_Icon = dataR.ReadString();
						break;
					case 8:
						m_UnitDisplay = dataR.ReadString();
						break;
					case 9:
						m_Duration = dataR.ReadInt();
						break;
					case 10:
						m_MaxLevel = dataR.ReadInt();
						break;
					case 11:
						// Kept as raw text; initValueFloat turns it into a number when first read.
						m_InitValue = dataR.ReadString();
						break;
					case 12:
						// Kept as raw text; valueFactorFloat parses it when first read.
						m_ValueFactor = dataR.ReadString();
						break;
					case 13:
						m_ReqLevel = dataR.ReadBool();
						break;
					case 14:
						m_UnlockLevel = dataR.ReadInt();
						break;
					case 15:
						m_ItemLimitLevel = dataR.ReadInt();
						break;
					case 16:
						m_GameLimitLevel = dataR.ReadInt();
						break;
					case 17:
						m_PriceFactorLevel1 = dataR.ReadInt();
						break;
					case 18:
						m_InitPrice = dataR.ReadInt();
						break;
					default:
						break; 
				}
			}
		}

		/// <summary>
		/// Maps column titles to the case numbers in ReadRow; a title changed on only one side
		/// stops that column from loading.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// Capacity 19 equals the number of entries added below.
			Dictionary<string, int> dicFields = new Dictionary<string, int>(19);
			// head item
			dicFields.Add("Id", 0);
			dicFields.Add("Key", 1);
			dicFields.Add("Belong", 2);
			dicFields.Add("Group", 3);
			dicFields.Add("Handler", 4);
			dicFields.Add("ButtonUpdater", 5);
			dicFields.Add("Title", 6);
			dicFields.Add("Icon", 7);
			dicFields.Add("UnitDisplay", 8);
			dicFields.Add("Duration", 9);
			dicFields.Add("MaxLevel", 10);
			dicFields.Add("InitValue", 11);
			dicFields.Add("ValueFactor", 12);
			dicFields.Add("ReqLevel", 13);
			dicFields.Add("UnlockLevel", 14);
			dicFields.Add("ItemLimitLevel", 15);
			dicFields.Add("GameLimitLevel", 16);
			dicFields.Add("PriceFactorLevel1", 17);
			dicFields.Add("InitPrice", 18);
			return dicFields;
		}
		#endregion

	}

	#endregion


}
