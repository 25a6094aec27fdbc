/*
 * Component that only holds a sprite renderer reference; MonoSpeedTester looks it up.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class Star : MonoBehaviour
    {
        [SerializeField] protected SpriteRenderer m_SpriteRenderer;
    }
}
