/*
 * Trigger edge that returns every entering object to the GameObjectPoolMgr pool.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 回收边缘
    /// </summary>
    public class OutEdge : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            GameObjectPoolMgr.S.Recycle(collision.gameObject);
        }
    }
}
