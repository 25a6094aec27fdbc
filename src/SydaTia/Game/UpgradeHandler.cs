/*
 * Base class for table-driven upgrades. SetInfo supplies the table row and the saved player info.
 * InitValue then computes the effect, refreshes the display strings and runs subclass init, in
 * that order. The click path charges gold, adds a level and recomputes. Subclasses override the
 * four protected virtual hooks, and UI code listens through the public event fields.
 */
using System;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        /// <summary>
        /// Each Fire method invokes its event only when there are subscribers.
        /// </summary>
        public Action On_ActionStateUpdateEvent;
        public Action On_ValueUpdateEvent;
        public Action On_PriceUpdateEvent;
        public Action<int> On_SkillTimeTickEvent;

        /// <summary>
        /// Both must be set through SetInfo before InitValue or any property, because members
        /// dereference them without null checks.
        /// </summary>
        protected TDUpgradeItem m_Data;
        protected UpgradeInfo m_Info;

        protected string m_DisplayEffectValue;
        protected string m_DisplayEffectValueCurrency;

        public UpgradeHandler() { }

        public TDUpgradeItem data { get { return m_Data; } }
        public UpgradeInfo info { get { return m_Info; } }

        public void FireActionStateUpdateEvent()
        {
            if (On_ActionStateUpdateEvent != null)
            {
                On_ActionStateUpdateEvent();
            }
        }

        public void FireValueUpdateEvent()
        {
            if (On_ValueUpdateEvent != null)
            {
                On_ValueUpdateEvent();
            }
        }
        public void FirePriceUpdateEvent()
        {
            if (On_PriceUpdateEvent != null)
            {
                On_PriceUpdateEvent();
            }
        }

        public void FireSkillTimeTickEvent(int tick)
        {
            if (On_SkillTimeTickEvent != null)
                On_SkillTimeTickEvent(tick);
        }

        public string GetDisplayEffectValue(bool currency)
        {
            return currency ? m_DisplayEffectValueCurrency : m_DisplayEffectValue;
        }

        public void SetInfo(TDUpgradeItem data, UpgradeInfo info)
        {
            m_Data = data;
            m_Info = info;
        }

        /// <summary>
        /// The upgrade is affordable when gold is at least the current price; an exact match
        /// counts.
        /// </summary>
        public virtual bool isActionAble
        {
            get { return DataClassHandler<PlayerInfo>.data.GetGoldCount() >= m_Info.GetPrice(); }
        }

        public virtual bool isMaxLevel
        {
            get
            {
                // A maxLevel of 0 or less means there is no cap.
                if (m_Data.maxLevel <= 0) return false;

                return m_Info.GetItemLevel() >= m_Data.maxLevel;
            }
        }

        /// <summary>
        /// Returns zero when reqLevel is off or the level is capped. Otherwise each full
        /// itemLimitLevel of item levels adds gameLimitLevel: level 7, step 3 and 5 per step give 2
        /// × 5 = 10. An itemLimitLevel of 0 throws DivideByZeroException.
        /// </summary>
        public virtual int limitLevel
        {
            get
            {
                if (!m_Data.reqLevel || isMaxLevel)
                {
                    return 0;
                }

                int temp1 = m_Info.GetItemLevel() / m_Data.itemLimitLevel;

                return temp1 * m_Data.gameLimitLevel;
            }
        }

        public virtual void InitAsNewPlayer()
        {

        }

        /// <summary>
        /// The value must exist before the display string is built. OnHandlerInit runs last, so
        /// subclasses see the computed effect.
        /// </summary>
        public void InitValue()
        {
            CalculateValue();
            UpdateDisplayString();
            OnHandlerInit();
        }

        /// <summary>
        /// Gold is deducted only when OnProcessClickAction accepts the click.
        /// </summary>
        public void ProcessClickAction()
        {
            if (!isActionAble || isMaxLevel) return;

            if (OnProcessClickAction())
            {
                // The price is read before AddItemLevel changes the level.
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-m_Info.GetPrice());
                m_Info.AddItemLevel(1);
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// Skips the affordability and max-level checks and deducts no gold; otherwise it matches
        /// the overload above.
        /// </summary>
        public void ProcessClickAction(bool force)
        {
            if (OnProcessClickAction())
            {
                m_Info.AddItemLevel(1);
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        protected void UpdateDisplayString()
        {
            DoUpdateDisplayString();
        }

        protected virtual void CalculateValue() { }

        protected virtual bool OnProcessClickAction() { return true; }

        protected virtual void DoUpdateDisplayString() { }

        protected virtual void OnHandlerInit() { }
    }
}
