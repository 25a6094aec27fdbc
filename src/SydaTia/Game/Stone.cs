/*
 * Pooled stone with a size state and a life counter. Damage lowers life, and at zero or below the
 * stone splits by state and returns to the pool: state 2 spawns two state-1 stones and credits
 * experience and a destroy count, state 1 spawns a star, and state 0 only disappears.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 石状态
    /// </summary>
    public class Stone : PoolObjectComponent
    {
        public const int MAX_STATE = 2;
        [SerializeField] private SpriteRenderer m_SpriteRenderer;
        /// <summary>
        /// Size state from 0 to 2. Split uses this value, and smaller stones are spawned at the
        /// value minus one.
        /// </summary>
        [SerializeField] private int m_State;

        public int m_Life = 1;

        public virtual void ApplyDamage(int damage)
        {
            m_Life -= damage;

            // Any positive life remaining leaves the stone in play.
            if(m_Life > 0)
            {
                return;
            }
            else
            {
                Split();
            }
        }

        protected void Split()
        {
            switch (m_State)
            {
                case 0:
                    break;
                case 1:
                    StoneControl.S.AddStar(this.transform.position);
                    EffectControl.S.PlayBallParticle(transform.position);
                    break;
                case 2:
                    Split2Small(2);
                    DataClassHandler<PlayerInfo>.data.AddExp();
                    DataClassHandler<PlayerInfo>.data.AddDestoryCount(1);
                    EffectControl.S.PlayBallShow(transform.position);
                    break;
                default:
                    break;
            }

            // Every state ends with the stone returned to the pool.
            GameObjectPoolMgr.S.Recycle(this.gameObject);
        }

        /// <summary>
        /// Example: a count of 2 runs the loop twice and spawns two stones. A count of 0 spawns
        /// none.
        /// </summary>
        protected void Split2Small(int count)
        {
            if(count == 1)
            {
                StoneControl.S.AddStone(m_State - 1, transform.position);
            }
            else
            {
                while(--count >= 0)
                {
                    StoneControl.S.AddStone(m_State - 1, transform.position);
                }
            }
        }

        public override void OnReset2Cache()
        {
            // Each reuse from the pool restores 3 life, so a stone takes three one-damage tooth
            // hits. Before any reset, the field's initial value of 1 applies.
            m_Life = 3;
        }
    }
}
