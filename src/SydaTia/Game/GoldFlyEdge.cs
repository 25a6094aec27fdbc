/*
 * Trigger edge that moves any entering object to layer 18 and shows collector text at its
 * transform.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 边缘+金币
    /// </summary>
    public class GoldFlyEdge : MonoBehaviour
    {

        private void OnTriggerEnter2D(Collider2D collision)
        {
            GameObject unit = collision.gameObject;
            unit.layer = 18;

            WorldUIPanel.S.ShowCollectorText(unit.transform);
        }
    }
}
