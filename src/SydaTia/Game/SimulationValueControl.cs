/*
 * A float multiplier with a change event, and a singleton holding one multiplier per simulation
 * parameter. Consumers multiply their upgrade values by a multiplier and subscribe to its event to
 * recompute.
 */
using UnityEngine;
using System;
using Qarth;

namespace SydaTia.Game
{
    public class MultipleValueWrap
    {
        protected float m_MultipleValue;
        public MultipleValueWrap(float multipleValue)
        {
            m_MultipleValue = multipleValue;
        }

        public Action On_ValueUpdateEvent;
        public float value
        {
            get
            {
                return m_MultipleValue;
            }
        }

        protected void FireValueUpdateEvent()
        {
            // With no subscribers, the event is skipped.
            if(On_ValueUpdateEvent != null)
            {
                On_ValueUpdateEvent();
            }
        }

        /// <summary>
        /// Both setters fire the event on every call, even when the value does not change.
        /// </summary>
        public void AddMultipleValue(float value)
        {
            m_MultipleValue += value;
            FireValueUpdateEvent();
        }

        public void SetMultipleValue(float value)
        {
            m_MultipleValue = value;
            FireValueUpdateEvent();
        }
    }

    /// <summary>
    /// 模拟器各种参数
    /// </summary>
    public class SimulationValueControl : TSingleton<SimulationValueControl>
    {
        //受crazy mode影响，转动速度
        public MultipleValueWrap gearRotateSpeed = new MultipleValueWrap(1);
        //受金币商店影响，重力效果
        public MultipleValueWrap gravity = new MultipleValueWrap(1);
        //受影响，石头生产
        public MultipleValueWrap stoneProduction = new MultipleValueWrap(1);
        //受影响，星星多少
        public MultipleValueWrap starPrice = new MultipleValueWrap(1);
        //传送带速度
        public MultipleValueWrap transportSpeed = new MultipleValueWrap(1);
        //齿轮振幅
        public MultipleValueWrap gearWaveHeight = new MultipleValueWrap(0.2f);
    }
}
