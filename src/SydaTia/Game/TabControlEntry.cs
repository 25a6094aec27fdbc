/*
 * Holds one tab's inspector-set references: its content panel, tab button, tab image and name
 * text. It exposes them through read-only getters and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;
namespace SydaTia.Game
{
    /// <summary>
    /// Serializable lets Unity show and save these private fields when this class is used as a
    /// field of a component.
    /// </summary>
    [System.Serializable]
    public class TabControlEntry
    {
        [SerializeField] private GameObject m_Panel;
        [SerializeField] private Button m_Tab;
        [SerializeField] private Image m_TabImage;
        [SerializeField] private Text m_Text;

        public GameObject panel
        {
            get
            {
                return m_Panel;
            }
        }

        public Button tab
        {
            get
            {
                return m_Tab;
            }
        }

        public Image tabImage
        {
            get
            {
                return m_TabImage;
            }
        }
        /// <summary>
        /// Returns the serialized m_Text, the label shown on the tab.
        /// </summary>
        public Text nameText{
            get{
                
                return m_Text;
            }
        }

    }
}
