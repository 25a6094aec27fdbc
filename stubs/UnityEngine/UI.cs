// Stand-in for Unity's UI (not rebuilt): labels, images, buttons and toggles that hold what the
// screen would show; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> m_Listeners = new List<Action>();

        public void AddListener(Action listener)
        {
            m_Listeners.Add(listener);
        }

        public void Invoke()
        {
            foreach (Action listener in m_Listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// The sprite's width at 100 pixels a unit.
        /// </summary>
        public float preferredWidth { get { return sprite == null ? 0 : sprite.bounds.size.x * 100; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        /// <summary>
        /// A plain estimate: half the font size a character.
        /// </summary>
        public float preferredWidth { get { return (text ?? string.Empty).Length * fontSize * 0.5f; } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// A click reaches the listeners only while the button is shown, enabled and
        /// interactable; returns whether it did.
        /// </summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !enabled || !interactable)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
