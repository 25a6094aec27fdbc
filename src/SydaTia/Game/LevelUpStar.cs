using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 升级星星
    /// </summary>
    public class LevelUpStar : Stone
    {
        public override void ApplyDamage(int damage)
        {
            m_Life -= damage;

            // Zero or less triggers the burst, so CutEdge's 100 damage also bursts the star.
            if(m_Life <= 0)
            {
                //触发溅射特效
                EffectControl.S.PlayBallParticle(transform.position);

                // The star bursts into 20 stars at its own position.
                for (int i = 0; i < 20; i++)
                {
                    StoneControl.S.AddStar(transform.position);
                }
                
                GameObjectPoolMgr.S.Recycle(gameObject);
            }
        }

        public override void OnReset2Cache()
        {
            // A reused star needs 10 hits to burst.
            m_Life = 10;
        }
    }
}
