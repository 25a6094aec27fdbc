/*
 * Float upgrade whose recalculated effect becomes downward Physics2D gravity, so an effect of 9.8
 * sets (0, -9.8).
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class GravityHandler : FloatUpgradeHandler
    {
        public GravityHandler() { }

        protected override void CalculateValue()
        {
            base.CalculateValue();

            Physics2D.gravity = new Vector2(0, -effectValue);
        }
    }
}
