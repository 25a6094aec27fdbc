/*
 * Upgrade handler with an integer effect. It uses the float formula factor times level plus the
 * initial value, then casts the result to int, which truncates toward zero.
 */
namespace SydaTia.Game
{
    public class IntUpgradeHandler : UpgradeHandler
    {
        protected int m_EffectValue;

        public IntUpgradeHandler() { }

        public int effectValue { get { return m_EffectValue; } }

        protected override void CalculateValue()
        {
            // Example: factor 1.5, level 3 and initial value 0.4 give 4.9, which is stored as 4.
            m_EffectValue = (int)(m_Data.valueFactorFloat * m_Info.GetItemLevel() + m_Data.initValueFloat);
        }

        protected override void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
