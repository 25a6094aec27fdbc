/*
 * Holds one row of an achievement table, an integer id and a process string, filled by ReadRow
 * from a Qarth DataStreamReader through the column map that GetFieldHeadIndex builds.
 */
using Qarth;
using System.Collections.Generic;

namespace SydaTia.Game
{
	#region TDAchievementType

	public class TDAchievementType
	{
		#region common members
	
		// Id
		private EInt m_Id = 0;

		// Process
		private string m_Process = null;
		

		public TDAchievementType() {}
	
		public void Reset()
		{
		}

		#endregion

		#region AccessObjectData

		/// Id
		public int id 
		{
			get	{ return m_Id; }
		}

		/// Process
		public string process 
		{
			get	{ return m_Process; }
		}


		#endregion
		
		#region Parse
		public void ReadRow(Qarth.DataStreamReader dataR, int[] filedIndex)
		{
			int field =0 ;
			// MoreFieldOnRow gives the next column position on the current row and a negative
			// value ends it; filedIndex turns that position into the case numbers below, and any
			// other code is not read here.
			while ((field = dataR.MoreFieldOnRow())>=0)
			{
				switch(filedIndex[field])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Process = dataR.ReadString();
						break;
					default:
						break; 
				}
			}
		}

		/// <summary>
		/// The numbers here must match the ReadRow cases, or a column is stored in the wrong field.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dicFields = new Dictionary<string, int>(2);
			// head item
			dicFields.Add("Id", 0);
			dicFields.Add("Process", 1);
			return dicFields;
		}
		#endregion

	}

	#endregion


}
