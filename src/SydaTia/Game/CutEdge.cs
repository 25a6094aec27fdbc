/*
 * Trigger edge that deals 100 damage to any Stone entering it, which is far above a reset stone's
 * life of 3, and ignores other colliders.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 摧毁边缘
    /// </summary>
    public class CutEdge : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            Stone stone = collision.gameObject.GetComponent<Stone>();

            if (stone == null)
            {
                return;
            }

            stone.ApplyDamage(100);
        }
    }
}
