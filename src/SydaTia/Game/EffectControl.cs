/*
 * Keeps pools of two particle prefabs and plays pooled instances at a given point under an effect
 * root. InitMgr must run before either Play method, because it loads the prefabs and registers the
 * "BallParticle" and "BallShowParticle" pools that those methods allocate from. Playing reparents
 * the instance, moves it, and restarts every particle system in its children. RecyleGearParticle
 * returns the two gear particle objects to the pool only when both are set.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class EffectControl : TMonoSingleton<EffectControl>
	{
        public const string BALL_PARTICLE = "Secondar";
        public const string BUTTON_SHOW_PARTICLE = "Button_Particle";
        public const string BALL_SHOW_PARTICLE = "Show_Particle";

        [SerializeField]
        Transform m_EffectRoot;

        ResLoader m_ResLoader;

        GameObject m_RightGearPar;
        GameObject m_LeftGearPar;

        public void InitMgr()
        {
            m_ResLoader = ResLoader.Allocate("EffectControl");
            //球效果
            GameObject ballParticle = m_ResLoader.LoadSync(BALL_PARTICLE ) as GameObject;
            // The pool name here must match the one passed to Allocate in PlayBallParticle.
            GameObjectPoolMgr.S.AddPool("BallParticle", ballParticle, 15, 3);
            //球生成效果
            GameObject ballShowParticle = m_ResLoader.LoadSync(BALL_SHOW_PARTICLE ) as GameObject;
            GameObjectPoolMgr.S.AddPool("BallShowParticle", ballShowParticle, 20, 3);
        }

        public void PlayBallParticle(Vector3 position)
        {
            GameObject goBallParticle = GameObjectPoolMgr.S.Allocate("BallParticle");
            PlayParticleSystem(goBallParticle, position, m_EffectRoot);
        }

        public void PlayBallShow(Vector3 position)
        {
            GameObject goBallShowParticle = GameObjectPoolMgr.S.Allocate("BallShowParticle");
            PlayParticleSystem(goBallShowParticle,position, m_EffectRoot);
        }    

        protected void PlayParticleSystem(GameObject p, Vector3 position, Transform root)
        {
            p.transform.SetParent(root);

            p.transform.position = position;  

            var particles = p.GetComponentsInChildren<ParticleSystem>();
            for (var i=0;i<particles.Length;i++)
            {
                // Clearing first stops a reused pooled instance from showing particles left over
                // from its last use.
                particles[i].Clear();
                particles[i].Play();
            }     
        }

        /// <summary>
        /// Same as the overload above, but places the instance at the root's own position.
        /// </summary>
        protected void PlayParticleSystem(GameObject p, Transform root)
        {
            p.transform.SetParent(root);

            p.transform.position = root.position;

            var particles = p.GetComponentsInChildren<ParticleSystem>();

            for (var i = 0; i < particles.Length; i++)
            {
                particles[i].Clear();
                particles[i].Play();
            }
        }

        public void RecyleGearParticle()
        {
            // If only one of the two is set, nothing is recycled and neither field is cleared.
            if (m_LeftGearPar==null|| m_RightGearPar==null)
            {
                return;
            }
            
            GameObjectPoolMgr.S.Recycle(m_LeftGearPar);
            GameObjectPoolMgr.S.Recycle(m_RightGearPar);
            // Cleared so a second call returns early instead of recycling the same objects again.
            m_LeftGearPar = null;
            m_RightGearPar = null;
        }
    }   
}
