/*
 * Maps a group's upgrade items from table key to handler. The constructor initialises each saved
 * item as an existing one and maps it. InitAsTable then adds every table row of the group that is
 * not in the map, initialised as new. New items go into the same list passed in, so the owner's
 * saved list grows too.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
	public class UpgradeInfoHelper
	{
		List<UpgradeInfo> m_UpgradeInfoList;

		string m_BelongKey;

		Dictionary<string,UpgradeHandler> m_UpgradeHandlerMap;

		public UpgradeInfoHelper(string belongKey, List<UpgradeInfo> infoList)
		{   
			m_BelongKey = belongKey;

			m_UpgradeInfoList = infoList;

			m_UpgradeHandlerMap = new Dictionary<string, UpgradeHandler>();

			for (int i = 0; i < m_UpgradeInfoList.Count; i++)
			{
				m_UpgradeInfoList[i].Init(false);
				// A saved item whose id is no longer in the table has no data and gets no handler.
				if (m_UpgradeInfoList[i].GetData() == null)
				{
					continue;
				}
				// Dictionary.Add throws if two saved items share a table key.
				m_UpgradeHandlerMap.Add(m_UpgradeInfoList[i].GetData().key, m_UpgradeInfoList[i].GetHandler());
			}
		}

		public bool InitAsTable()
		{
			List<TDUpgradeItem> list = TDUpgradeItemTable.dataList;
			bool needSave = false;
			for(int i = 0; i < list.Count;i++)
			{
				TDUpgradeItem item = list[i];
				// Only rows belonging to this helper's group are added, and only when their key is
				// not mapped yet.
				if(item.belong == m_BelongKey && m_UpgradeHandlerMap.ContainsKey(item.key) == false)
				{   
					AddItem(item);

					needSave = true;
				}
			}
			return needSave;
		}

		public UpgradeHandler GetHandlerByKey(string key)
		{
			UpgradeHandler handler;
			if(m_UpgradeHandlerMap.TryGetValue(key, out handler))
			{
				return handler;
			}
			return null;
		}

		public UpgradeHandler GetRandomHandler()
		{
			// May pick an item whose id had no table row; its handler is null.
			int ind = RandomHelper.Range(0, m_UpgradeInfoList.Count);
			return m_UpgradeInfoList[ind].GetHandler();
		}   

		protected void AddItem(TDUpgradeItem data)
		{
			UpgradeInfo info = new UpgradeInfo();

			// The id must be set before Init, which looks up the table row by it.
			info.SetItemID(data.id);   

			info.Init(true);   

			m_UpgradeInfoList.Add(info);       

			m_UpgradeHandlerMap.Add(data.key, info.GetHandler());
		}
	}
}
