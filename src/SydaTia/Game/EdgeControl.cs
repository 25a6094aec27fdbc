/*
 * Simulation control that only holds an edge root and four edge transforms. Its StartSimulate is
 * empty, so the start call from SimulationMgr does nothing here.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class EdgeControl : ISimulateControl {
        [SerializeField] private Transform m_EdgeRoot;
        [SerializeField] private Transform m_LeftEdge;
        [SerializeField] private Transform m_RightEdge;
        [SerializeField] private Transform m_TopEdge;
        [SerializeField] private Transform m_BottomEdge;

        public override void StartSimulate()
        {
        }
    }
}
