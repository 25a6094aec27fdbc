/*
 * Ad-rewarded timed skill built on a float upgrade. The skill becomes Prepared once the "Reward0"
 * ad is ready, and a click shows a reward ad. A rewarded view activates it: the end time is saved
 * in the upgrade info, and a one-second repeating timer counts down the active phase and then a
 * 60-second cooldown. After that the state returns to None and is rechecked against ad readiness.
 * On init, a saved end time still in the future resumes the active phase. Subclasses supply the
 * effect through OnSkillActive and OnSkillFinish, and the length through lastMinute.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class SkillHandler : FloatUpgradeHandler
    {
        public enum SkillState
        {
            None,
            Prepared,   //准备态
            Actived,    //激活状态
            CoolDown    //冷却状态
        }

        SkillState m_SkillState;

        long m_OverTricks;
        /// <summary>
        /// Seconds left in the current active or cooldown phase, shared by both tick callbacks.
        /// </summary>
        protected int m_TimerLeftSecond;
        /// <summary>
        /// Holds -1 whenever no timer is posted.
        /// </summary>
        protected int m_TimerID = -1;

        public SkillHandler() { }

        /// <summary>
        /// Length of the active phase in minutes; ActiveSkill multiplies it by 60 when storing the
        /// end time.
        /// </summary>
        public virtual int lastMinute
        {
            get { return 1; }
        }

        public SkillState skillState
        {
            get
            {
                return m_SkillState;
            }
            // Repeated assignments of the same state are ignored, so the action-state event fires
            // only on real changes.
            protected set
            {
                if (m_SkillState == value)
                    return;

                m_SkillState = value;
                FireActionStateUpdateEvent();
            }
        }

        public int timerLeftSecond { get { return m_TimerLeftSecond; } }

        /// <summary>
        /// Runs only from Prepared. It stores the duration in the info, then derives the remaining
        /// seconds from the saved end time, the same way ReActiveSkill does.
        /// </summary>
        public void ActiveSkill()
        {
            if (skillState != SkillState.Prepared) return;
            
            info.SetAdStateTime(lastMinute * 60);
            m_TimerLeftSecond = (int)(long.Parse(info.GetOverTimeTricks()) - Helper.GetCurrentTimeSecond());
            m_TimerID = TMonoSingleton<Timer>.S.Post2Really(OnSkillActiveTicks, 1.0f, -1);

            // The immediate tick publishes the first value: 300 seconds left becomes 299 at once,
            // and the phase ends on the timer tick that takes it to -1.
            OnSkillActiveTicks(0);
            OnSkillActive();

            skillState = SkillState.Actived;
        }

        /// <summary>
        /// Resumes a skill after a restart. It has no Prepared check and writes no new duration; it
        /// relies on the end time already saved in info.
        /// </summary>
        public void ReActiveSkill()
        {
            m_TimerLeftSecond = (int)(long.Parse(info.GetOverTimeTricks()) - Helper.GetCurrentTimeSecond());
            m_TimerID = TMonoSingleton<Timer>.S.Post2Really(OnSkillActiveTicks, 1.0f, -1);

            OnSkillActiveTicks(0);
            OnSkillActive();

            skillState = SkillState.Actived;
        }

        /// <summary>
        /// A click only shows the ad. Returning true lets the base click path charge gold and add a
        /// level, while activation waits for OnAdShowResult.
        /// </summary>
        protected override bool OnProcessClickAction()
        {
            if (skillState != SkillState.Prepared) return false;

            AdDisplayer.Builder()
                  .SetPlacementID("ShopReward")
                  .SetOnAdShowResultCallback(OnAdShowResult)
                  .Show(m_Data.key);

            return true;
        }

        protected virtual void OnSkillActive()
        {

        }

        protected virtual void OnSkillFinish()
        {

        }

        protected void OnSkillActiveTicks(int count)
        {
            m_TimerLeftSecond--;

            if (m_TimerLeftSecond < 0) //结束激活状态
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                m_TimerID = -1;

                OnSkillFinish();

                // The cooldown is a fixed 60 seconds whatever lastMinute is; the immediate call
                // below shows 59 at once.
                m_TimerLeftSecond = 60;
                m_TimerID = TMonoSingleton<Timer>.S.Post2Really(OnSkillCoolDownTicks, 1.0f, -1);
                OnSkillCoolDownTicks(0);

                skillState = SkillState.CoolDown;

            }
            else if (On_SkillTimeTickEvent != null)
            {
                On_SkillTimeTickEvent(m_TimerLeftSecond);
            }
        }

        /// <summary>
        /// When the cooldown ends, the state is set to None first so ReCheckSkillState can move it
        /// to Prepared if an ad is ready. Otherwise OnAdStateUpdate does this later.
        /// </summary>
        protected void OnSkillCoolDownTicks(int count)
        {
            m_TimerLeftSecond--;

            if (m_TimerLeftSecond < 0) //结束了冷却状态，回到None,
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                m_TimerID = -1;

                skillState = SkillState.None;
                ReCheckSkillState();

            }
            else if (On_SkillTimeTickEvent != null)
            {
                On_SkillTimeTickEvent(m_TimerLeftSecond);
            }
        }

        /// <summary>
        /// The skill activates only when the ad both showed and granted the reward. Because of
        /// integer division, the rate panel opens for ad counts 15 through 19 while GetGradeState
        /// is false.
        /// </summary>
        protected void OnAdShowResult(bool showResult, bool rewardResult, string rewardID)
        {
            if (!showResult || !rewardResult)
            {
                return;
            }

            this.ActiveSkill();

            DataClassHandler<PlayerInfo>.data.AddAdCount();

            if (!DataClassHandler<PlayerInfo>.data.GetGradeState() && DataClassHandler<PlayerInfo>.data.GetAdCount() / 5 == 3)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RatePanel);
            }
        }

        /// <summary>
        /// ReCheckSkillState may set Prepared first. CheckSkillState then resumes a still-running
        /// skill through ReActiveSkill, which moves the state to Actived.
        /// </summary>
        protected override void OnHandlerInit()
        {
            ReCheckSkillState();
            CheckSkillState();

            TSingleton<AdsMgr>.S.GetAdInterface("Reward0").On_AdStateUpdateEvent += OnAdStateUpdate;
        }

        protected void ReCheckSkillState()
        {
            if (skillState != SkillState.None) return;

            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                skillState = SkillState.Prepared;
            }
        }

        protected void CheckSkillState()
        {
            // The saved end time is parsed as seconds. An end time at or before now leaves the
            // state untouched.
            long overTimeTricks = long.Parse(info.GetOverTimeTricks());

            if (overTimeTricks > Helper.GetCurrentTimeSecond())
            {
                ReActiveSkill();
            }
        }

        /// <summary>
        /// An ad becoming ready only promotes None to Prepared; losing readiness never demotes a
        /// Prepared skill.
        /// </summary>
        protected void OnAdStateUpdate(bool state)
        {
            if (skillState != SkillState.None) return;

            if (state)
            {
                skillState = SkillState.Prepared;
            }
        }
    }
}
