/*
 * Persistent player save data covering gold, experience and level, destroy count, diamonds, ad
 * count, unlocked bodies, leave time and the upgrade and gear lists, plus a PlayerInfoMgr that
 * loads it and turns on auto-save. Every mutator calls SetDataDirty, which reports to the shared
 * static recorder set in the constructor. Large counters are saved as strings and mirrored in long
 * fields that OnDataLoadFinish parses back, so that method must run before the getters and adders
 * are used. Experience runs from 0 to 1 in steps that shrink as the level rises.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
	/// <summary>
	/// 玩家数据
	/// </summary>
	public class PlayerInfo : IDataClass {

		/// <summary>
		/// 升级信息
		/// </summary>
		public List<UpgradeInfo> m_UpgradeInfoList;

		/// <summary>
		/// 装备信息
		/// </summary> 
		public List<GearInfo> m_GearInfoList;

		/// <summary>
		/// 人物信息
		/// </summary>
		public List<int> m_BodyList;  

		/// <summary>
		/// Saved form of the gold count; AddGoldCount keeps it in step with m_GoldCount.
		/// </summary>
		public string m_GoldValue;    

        public double m_Exp;

		public string m_TotalDesCountString;//total destroy count

        public int m_Level = 1;

		public bool m_HasInit;        
 
        public bool m_HasGrade;

        public int m_ADCount;

        public int m_DiamondCount;

        public string m_LeaveTime;//最近一次离线时间

		////////////////////////////////////////////////////////////////////     

        long m_TotalDesCount = 0;

        const string m_BelongGroup = "Player";

        /// <summary>
        /// Stays -1 until OnDataLoadFinish or AddLevel computes it from the level.
        /// </summary>
        float m_ExpStep = -1;

        long m_GoldCount = 0;

        UpgradeInfoHelper m_InfoHelper;  

        public PlayerInfo()
		{   
			// UpgradeInfo objects report to this same static recorder, so all player data shares
			// one dirty state.
			SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }  
         
        public override void InitWithEmptyData()
		{
			m_UpgradeInfoList = new List<UpgradeInfo>();  

			m_GearInfoList = new List<GearInfo>();

            m_BodyList = new List<int>();

            // Body 1 is unlocked on every new save; the list must exist before this call.
            UnlockNewBody(1);
            
            if (string.IsNullOrEmpty(m_GoldValue))
			{
				// A new save starts with 100 gold.
				m_GoldValue = "100";
			}   
		
			if(string.IsNullOrEmpty(m_LeaveTime))
			{
                m_LeaveTime= Helper.GetCurrentTimeSecond().ToString();
			}

        }

		public override void OnDataLoadFinish()
		{    
            // long.Parse throws on a value that is not a number, unlike the TryParse used for the
            // destroy count below.
            m_GoldCount = long.Parse(m_GoldValue);    

            if (!string.IsNullOrEmpty(m_TotalDesCountString))
            {
                long.TryParse(m_TotalDesCountString, out m_TotalDesCount);
            }

            // Step is 1 / ((level + 1)^2 * 10): level 1 gives 1/40, level 2 gives 1/90.
            m_ExpStep = 1.0f / ((m_Level + 1) * (Mathf.Abs(m_Level + 1))*10); 
            
            m_InfoHelper = new UpgradeInfoHelper(m_BelongGroup, m_UpgradeInfoList);

            // InitAsTable returns true when it added table items missing from the save, so the
            // grown list gets saved.
            if (m_InfoHelper.InitAsTable())
            {
                SetDataDirty();
            }

			for(int i=0;i<m_GearInfoList.Count;i++)
			{
				m_GearInfoList[i].Init();
			}
            //旧玩家登陆游戏显示统计
            if (!CheckIsNewPlayer()&&string.IsNullOrEmpty(m_TotalDesCountString))
            {     
                //第一次登陆
                AddDestoryCount(GetCurrentLevelTotalDestoryCount());
            } 
		}  

        public List<UpgradeInfo> GetUpgradeInfoList()
        {
            return m_UpgradeInfoList;
        }   

        public List<GearInfo> GetGearInfoList()
        {
            return m_GearInfoList;
        }

        public void AddGearInfo(GearInfo info)
        {
			info.Init();  

            m_GearInfoList.Add(info);

            SetDataDirty();  
        }

        public UpgradeHandler GetHandlerByKey(string key)
        {
            return m_InfoHelper.GetHandlerByKey(key);
        }

        public void AddGoldCount(long count)
        {
            m_GoldCount += count;
            m_GoldValue = m_GoldCount.ToString();

            SetDataDirty();

            TSingleton<EventSystem>.S.Send(EventID.OnGoldCountUpdate);
        }

        public long GetGoldCount()
        {
            return this.m_GoldCount;
        }
   
        public string GetGoldCountString()
        {
            return m_GoldValue;
        }

        public int GetLevel()
        {
            return m_Level;
        }

        public void AddLevel()
        {
            // Experience restarts at 0 and the step is recomputed for the new level.
            m_Level++;   
            m_Exp = 0;

            m_ExpStep = 1.0f / ((m_Level + 1) * (Mathf.Abs(m_Level + 1))*10);
			   
            SetDataDirty();
            //用于刷新最新背景
            TSingleton<EventSystem>.S.Send(EventID.OnPlayerLevelUp);
        }

		public bool GetHasInit()
		{
            return m_HasInit;
		}

        public void SetHasInit()
		{
			m_HasInit = true; 
            SetDataDirty();
		}   

        public double GetCurrentExp()
        {
            return m_Exp;
        }   

        public void AddExp()
        {
            // One call adds one step, capped at 1.0; at level 1 about 40 calls fill the bar.
            m_Exp += m_ExpStep;

            if (m_Exp > 1.0f)
            {
                m_Exp = 1.0f;
            }
            SetDataDirty();  
        }

        public void UnlockNewBody(int id)
        {
            if (m_BodyList.Contains(id))
            {
                return;
            }

            m_BodyList.Add(id);

            SetDataDirty();
        }   

        public bool GetBobyState(int item)
        {
            return m_BodyList.Contains(item);
        }  

        public long GetLeaveTimeTrick()
        {
            Log.i("GetLeaveTime==>" + m_LeaveTime); 
            // Throws if the saved leave time is not a number.
            return long.Parse(m_LeaveTime);
        }  

        public int GetAdCount()
        {
            return m_ADCount;
        }

        public void SetLeaveTimeTrick(long trick)
        {
            m_LeaveTime = trick.ToString();
            SetDataDirty();
        }

        public void AddAdCount()
        {
            m_ADCount++;
            //广告方式每次获取1个钻石
            AddDiamondCount(1); 
            SetDataDirty();
            // The gift panel opens on the 5th, 11th, 17th ad and so on, but only while the player
            // has fewer than 9 gears.
            if (m_GearInfoList.Count < 9 && m_ADCount%6==5)
            {
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GiftPanel);
            }
        }    

        public void AddDiamondCount(int count)
        {
            m_DiamondCount += count;
            SetDataDirty();
        }

        public int GetDiamondCount()
        {
			
			return m_DiamondCount;
        }

        public bool GetGradeState()
        {
            return m_HasGrade;
        }  

        public void SetGradeState(bool state)
        {
            m_HasGrade = state;
            SetDataDirty();
        }

        public UpgradeInfoHelper GetInfoHelper()
        {
            return m_InfoHelper;
        }

        public long GetUnlockNeedCount()
        {
            // Inverse of the step, rounded: level 1 needs 40, level 2 needs 90.
            return (long)System.Math.Round(1.0f/m_ExpStep);
        }     
         
        private long GetCurrentLevelTotalDestoryCount()
        {
            long total = 0;
            // Random base before the per-level amounts are added.
            total = RandomHelper.Range(50, 200);

            // Adds (i+1)^2 * 10 per finished level: level 3 gives 10+40+90 = 140, on top
            // of the random base.
            for (int i=0;i<m_Level;i++)
            {
                double temp;
                temp = 1.0f / ((i + 1) * (Mathf.Abs(i + 1)) * 10);
                total += (long)System.Math.Round(1.0 / temp);
            }
            return total;
        } 

		public bool CheckIsNewPlayer()
		{
            // A player counts as new only at level 1 with exactly zero experience.
            if (m_Exp == 0 && m_Level == 1)
            {
                return true;
            }else
            {
                return false;
            }
		}   
     
        public void AddDestoryCount(long count)
        {
            m_TotalDesCount += count;
            m_TotalDesCountString = m_TotalDesCount.ToString();
            SetDataDirty();
        }

        public string GetTotalDestoryCount()
        {
            return m_TotalDesCountString;
        }
    }

    public class PlayerInfoMgr : DataClassHandler<PlayerInfo>
	{
        public PlayerInfoMgr()
        {
            // Loads saved data before auto-save is enabled.
            Load();

			EnableAutoSave();
        }

        /// <summary>
        /// Static, so it exists before any PlayerInfo or UpgradeInfo constructor asks for it.
        /// </summary>
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();
    }
}
