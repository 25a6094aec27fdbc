/*
 * A base panel that gives upgrade rows the sprites and colours set in the inspector by index, plus
 * one particle effect. Each index reads an array directly, so a value outside the array throws.
 */
using UnityEngine;

namespace SydaTia.Game {
    public class UpgradeButtonHolderPanel : Qarth.AbstractPanel {
        [SerializeField] private Sprite[] m_BgSprites;
        [SerializeField] private Sprite[] m_ButtonBgSprites;
        [SerializeField] private Color[] m_SuperModeColor;
        [SerializeField] private ParticleSystem m_ParticleSystem;

        public Sprite GetBgSprite(int index) {
            return m_BgSprites[index];
        }

        public Sprite GetButtonBgSprite(int index) {
            return m_ButtonBgSprites[index];
        }
        
        public Color GetColorByIndex(int index)
        {
            return m_SuperModeColor[index];
        }

        public void PlayParticle(Vector3 pos)
        {
            // Clearing first removes particles from the last play, so none are left behind at the
            // old position when the system moves.
            m_ParticleSystem.Clear();
            m_ParticleSystem.transform.position = pos;
            m_ParticleSystem.Play();
        }
    }
}
