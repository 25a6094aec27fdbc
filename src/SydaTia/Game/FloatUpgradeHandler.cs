/*
 * Upgrade handler with a linear float effect, computed as factor times item level plus the initial
 * value. Both display strings are the plain ToString of that value.
 */
namespace SydaTia.Game
{
    public class FloatUpgradeHandler : UpgradeHandler
    {
        protected float m_EffectValue;

        public FloatUpgradeHandler() { }

        public float effectValue { get { return m_EffectValue; } }

        protected override void CalculateValue()
        {
            // Example: factor 0.5, level 4 and initial value 1 give 3.
            m_EffectValue = m_Data.valueFactorFloat * m_Info.GetItemLevel() + m_Data.initValueFloat;
        }

        protected override void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
