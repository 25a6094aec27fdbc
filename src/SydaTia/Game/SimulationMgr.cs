/*
 * Starts every simulation control found under this object when StartSimulate is called. Controls
 * derive from ISimulateControl and override its hook.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class SimulationMgr : TMonoSingleton<SimulationMgr>
    {
        private ISimulateControl[] m_SimulateControlList;

        /// <summary>
        /// 主动调用
        /// </summary>
        public void StartSimulate()
        {
            if(m_SimulateControlList == null)
            {
                // Looked up once on the first call. Controls added later are not picked up by
                // later calls.
                m_SimulateControlList = this.GetComponentsInChildren<ISimulateControl>();
            }

            for(int i = 0; i < m_SimulateControlList.Length; i++)
            {
                m_SimulateControlList[i].StartSimulate();
            }
        }
    }

    /// <summary>
    /// Base class whose StartSimulate does nothing unless a subclass overrides it.
    /// </summary>
    public class ISimulateControl : MonoBehaviour
    {
        public virtual void StartSimulate(){}
    }
}
