/*
 * Gear tooth that deals one damage to a Stone it collides with physically.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 齿轮齿，攻击石头
    /// </summary>
    public class Tooth : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer m_SpriteRenderer;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Stone stone = collision.collider.GetComponent<Stone>();

            if(stone == null)
            {
                return;
            }

            // Stones that have been reset to 3 life need three such hits before they split.
            stone.ApplyDamage(1);
        }
    }
}
