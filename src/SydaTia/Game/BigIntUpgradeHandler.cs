/*
 * Upgrade handler whose effect value is a BigInteger; recalculation is routed through
 * CalculateEffectValue.
 */
using Qarth;

namespace SydaTia.Game
{
    public class BigIntUpgradeHandler : UpgradeHandler
    {
        protected BigInteger m_EffectValue;

        public BigIntUpgradeHandler() { }

        public BigInteger effectValue { get { return m_EffectValue; } }

        protected override void CalculateValue()
        {
            CalculateEffectValue();
        }

        protected void CalculateEffectValue()
        {
            // The effect is reset to zero on every recalculation, whatever the item level or table
            // data.
            m_EffectValue = new BigInteger(0);
        }
    }
}
