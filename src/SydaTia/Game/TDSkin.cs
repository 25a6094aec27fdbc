/*
 * Holds one row of the Skin table: an ID, icon and tooth-icon names, a price kept as text, two
 * ad-unlock flags and an unlock count. ReadRow fills the fields from a Qarth DataStreamReader, and
 * GetFieldHeadIndex supplies the header-name-to-code map that the reader turns into the filedIndex
 * array ReadRow switches on. TDSkinTable.Parse creates one instance per row and keys it by iD.
 */
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
	#region TDSkin

	/// Represents table Skin
	public class TDSkin
	{
		#region common members
	
		// ID
		private EInt m_ID = 0;

		// Icon
		private string m_Icon = null;

		// Price
		private string m_Price = null;

		// ToothIcon
		private string m_ToothIcon = null;

		// IsADUnlock
		private bool m_IsADUnlock = false;

		// IsOnlyADUnlock
		private bool m_IsOnlyADUnlock = false;

		// UnlockCount
		private EInt m_UnlockCount = 0;
		

		public TDSkin() {}
	
		public void Reset()
		{
		}

		#endregion

		#region AccessObjectData

		/// ID
		public int iD 
		{
			// EInt converts to int implicitly here and from int when ReadRow assigns ReadInt.
			get	{ return m_ID; }
		}

		/// Icon
		public string icon 
		{
			get	{ return m_Icon; }
		}

		/// Price
		public string price 
		{
			get	{ return m_Price; }
		}

		/// ToothIcon
		public string toothIcon 
		{
			get	{ return m_ToothIcon; }
		}

		/// IsADUnlock
		public bool isADUnlock 
		{
			get	{ return m_IsADUnlock; }
		}

		/// IsOnlyADUnlock
		public bool isOnlyADUnlock 
		{
			get	{ return m_IsOnlyADUnlock; }
		}

		/// UnlockCount
		public int unlockCount 
		{
			get	{ return m_UnlockCount; }
		}


		#endregion
		
		#region Parse
		public void ReadRow(Qarth.DataStreamReader dataR, int[] filedIndex)
		{
			int field =0 ;
			// Reads until the reader reports no more fields; each column position is mapped
			// through filedIndex, and a column whose code has no case leaves its field at the
			// default set above.
			while ((field = dataR.MoreFieldOnRow())>=0)
			{
				switch(filedIndex[field])
				{
					case 0:
						m_ID = dataR.ReadInt();
						break;
					case 1:
						m_Icon = dataR.ReadString();
						break;
					case 2:
						m_Price = dataR.ReadString();
						break;
					case 3:
						m_ToothIcon = dataR.ReadString();
						break;
					case 4:
						m_IsADUnlock = dataR.ReadBool();
						break;
					case 5:
						m_IsOnlyADUnlock = dataR.ReadBool();
						break;
					case 6:
						m_UnlockCount = dataR.ReadInt();
						break;
					default:
						break; 
				}
			}
		}

		/// <summary>
		/// The header names must match the table's column titles, and each code must match a
		/// ReadRow case; a column missing from the file leaves its field at its default.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// Capacity 7 equals the number of entries added below.
			Dictionary<string, int> dicFields = new Dictionary<string, int>(7);
			// head item
			dicFields.Add("ID", 0);
			dicFields.Add("Icon", 1);
			dicFields.Add("Price", 2);
			dicFields.Add("ToothIcon", 3);
			dicFields.Add("IsADUnlock", 4);
			dicFields.Add("IsOnlyADUnlock", 5);
			dicFields.Add("UnlockCount", 6);
			return dicFields;
		}
		#endregion

	}

	#endregion


}
