/*
 * Drives a 2D surface effector's belt speed from the player's transport-speed upgrade times the
 * simulation-wide transport multiplier. StartSimulate subscribes UpdateSurfaceSpeed to both values
 * and applies it once, so a change to either value sets the speed again; OnDestroy removes both
 * subscriptions.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    /// <summary>
    /// 底部边缘
    /// </summary>
    public class BottomEdge : ISimulateControl
    {
        [SerializeField]
        private SurfaceEffector2D m_SurfaceEffector2D;

        public override void StartSimulate()
        {
            DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.TransportSpeed).On_ValueUpdateEvent += UpdateSurfaceSpeed ;
            TSingleton<SimulationValueControl>.S.transportSpeed.On_ValueUpdateEvent += UpdateSurfaceSpeed;
            UpdateSurfaceSpeed();
        }

        protected void OnDestroy()
        {
            // Skips both unsubscriptions when the player data is already null.
            if (DataClassHandler<PlayerInfo>.data == null)
            {
                return;
            }
            DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.TransportSpeed).On_ValueUpdateEvent -= UpdateSurfaceSpeed;
            TSingleton<SimulationValueControl>.S.transportSpeed.On_ValueUpdateEvent -= UpdateSurfaceSpeed;
        }

        protected void UpdateSurfaceSpeed()
        {
            FloatUpgradeHandler handler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.TransportSpeed) as FloatUpgradeHandler;
            // Example: an upgrade effect of 2 and a multiplier of 1.5 give a belt speed of 3. The
            // handler comes back through an "as" cast, so this key must map to a
            // FloatUpgradeHandler.
            m_SurfaceEffector2D.speed = handler.effectValue * TSingleton<SimulationValueControl>.S.transportSpeed.value;
        }
    }
}
