/*
 * Keeps every TDUpgradeItem row in memory, in a dictionary keyed by id and in a list in file
 * order. Parse clears both and rebuilds them from the table bytes; m_MetaData hands Parse to the
 * loader under the name "upgrade_item", and Reload parses again. Lookups go by id through GetData
 * or by group through a scan of the list.
 */
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
	
	public static class TDUpgradeItemTable
	{
		#region public properties
			
		/// <summary>
		/// Gets the table count.
		/// </summary>
		public static int count
		{
			get	{ return m_DataCache.Count; }
		}
		/// <summary>
		/// Returns the live list, which the next Parse clears and refills.
		/// </summary>
		public static List<TDUpgradeItem> dataList 
        {
            get { return m_DataList; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Scans the whole list on each call and returns a new list in file order, empty when no
        /// row has that group; changing the returned list does not touch the table.
        /// </summary>
        public static List<TDUpgradeItem> GetUpGradeItemByGroup(int group)
        {
            List<TDUpgradeItem> d = new List<TDUpgradeItem>();
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].group == group)
                {
                    d.Add(dataList[i]);
                }
            }
            return d;
        }
        /// <summary>
        /// Gets the <see cref="TDUpgradeItem"/> with the specified Id (key).
        /// </summary>
        /// <param name="key">Id (key).</param>
        public static TDUpgradeItem GetData(int key)
		{
			// A missing id logs a warning and gives null, so callers must check the result.
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			Log.w(string.Format("Can't find key {0} in TDUpgradeItem", key));
			return null;
		}
		
		private static void CompleteRowAdd(TDUpgradeItem tdData)
		{
		}

		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		/// <summary>
		/// [Internal Use] Parse the Byte[]
		/// </summary>
		public static void Parse(byte[] fileData)
		{

			// Clearing first makes each Parse a full replacement of the previous data.
			m_DataCache.Clear();
			m_DataList.Clear();
		
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			int[] fieldsIndex = dataR.GetFieldIndex(TDUpgradeItem.GetFieldHeadIndex());

			for (int i = 0; i < rowCount; i++)
			{
				TDUpgradeItem instance = new TDUpgradeItem();
				instance.ReadRow(dataR, fieldsIndex);
				// Added before Reset and CompleteRowAdd, both of which are empty here.
				OnAddRow(instance);
				instance.Reset();
				CompleteRowAdd(instance);
			}
			Log.i(string.Format("Parse Success {0}", "TDUpgradeItem"));

		}
	
		private static void OnAddRow(TDUpgradeItem memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id keeps the first row; the later one is logged and kept out of both
			// collections, so count and dataList stay in step.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  {0} Id already exists {1}", "TDUpgradeItemTable", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}

		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

        #endregion


        #region Private Members

		/// <summary>
		/// m_MetaData refers to Parse only as a delegate, so building it does not depend on the two
		/// collections below being created first.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"upgrade_item");
		private static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
        private static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();
		#endregion
	}
}
