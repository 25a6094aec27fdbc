/*
 * Keeps every TDSkin row in memory, both in a dictionary keyed by ID for lookup and in a list in
 * file order. Parse clears both and rebuilds them from the table bytes; m_MetaData hands Parse to
 * the table loader under the name "Skin", and Reload simply parses again.
 */
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
	
	public static class TDSkinTable
	{
		#region public properties
			
		/// <summary>
		/// Gets the table count.
		/// </summary>
		public static int count
		{
			// Same as dataList.Count, since OnAddRow adds to both collections or to neither.
			get	{ return m_DataCache.Count; }
		}
		public static List<TDSkin> dataList 
        {
            // Returns the live list, which the next Parse clears and refills.
            get { return m_DataList; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the <see cref="TDSkin"/> with the specified Id (key).
        /// </summary>
        /// <param name="key">Id (key).</param>
        public static TDSkin GetData(int key)
		{
			// A missing key logs a warning and gives null, so callers must check the result.
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			Log.w(string.Format("Can't find key {0} in TDSkin", key));
			return null;
		}
		
		private static void CompleteRowAdd(TDSkin tdData)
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

			// Clearing first makes each Parse a full replacement rather than a merge.
			m_DataCache.Clear();
			m_DataList.Clear();
		
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			int[] fieldsIndex = dataR.GetFieldIndex(TDSkin.GetFieldHeadIndex());

			for (int i = 0; i < rowCount; i++)
			{
				TDSkin instance = new TDSkin();
				instance.ReadRow(dataR, fieldsIndex);
				// Added while Reset and CompleteRowAdd are still empty, so the stored row is the
				// one ReadRow filled.
				OnAddRow(instance);
				instance.Reset();
				CompleteRowAdd(instance);
			}
			Log.i(string.Format("Parse Success {0}", "TDSkin"));

		}
	
		private static void OnAddRow(TDSkin memberInstance)
		{
			int key = memberInstance.iD;
			// On a repeated ID the first row is kept and the later one is logged and left out of
			// both collections.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  {0} Id already exists {1}", "TDSkinTable", key));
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

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"Skin");
		private static Dictionary<int, TDSkin> m_DataCache = new Dictionary<int, TDSkin>();
        private static List<TDSkin> m_DataList = new List<TDSkin>();
		#endregion
	}
}
