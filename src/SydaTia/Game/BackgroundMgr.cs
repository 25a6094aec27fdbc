/*
 * Cross-fades a full-screen background between two sprite renderers, cycling through three sprite
 * names, and keeps both renderers on the camera's x and y at a scale tied to the gear count. Init
 * allocates the loader, subscribes to the gear-count event and starts the first change. Each
 * ChangeBg loads the next sprite into whichever renderer is due, fades it in while fading the
 * other out over 5 seconds, and asks the timer to call ChangeBg again 10 seconds later, so the
 * cycle keeps going by itself. Update re-applies the layout when the stored position differs from
 * the camera's.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class BackgroundMgr : TMonoSingleton<BackgroundMgr>
    {
        [SerializeField]
        private SpriteRenderer[] m_SpriteRendererArray;

        [SerializeField]
        private Transform m_CameraTranform;

        private ResLoader m_Loader;

        private string[] BgSpriteName = new string[] { "bg-1", "bg-2", "bg-3" };

        /// <summary>
        /// Starts at 1, so the first ChangeBg moves it to 2 and loads "bg-3"; the next wraps it to
        /// 0 and loads "bg-1".
        /// </summary>
        private int m_Index = 1;

        /// <summary>
        /// Starts at -1, so the first ChangeBg makes it 0 (even) and uses renderer 0; the renderers
        /// then alternate on each call.
        /// </summary>
        private int m_SpriteIndex = -1;//用于sprite替换

        private UpgradeHandler m_Handler;

        private Vector3 m_LocalScale;

        private Vector3 m_LocalPosition;   

        public void Init()
        {    

            if (m_Loader == null)
            { 
                m_Loader = ResLoader.Allocate("Background");
            }

            m_Handler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.GearCount);

            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGearCountUpdate, OnGearCountUpdate);
            ChangeBg();

        }

        public void OnGearCountUpdate(int v, params object[] para)
        {
            if (DataClassHandler<PlayerInfo>.data==null)
            {
                return;
            }      

            // Scale grows with the gear count: 4 gears give 4 / 2 * 1.3 = 2.6 on every axis.
            m_LocalScale = Vector3.one * (DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count / 2.0f)*1.3f;
            // z is fixed at 100, while x and y follow the camera.
            m_LocalPosition = new Vector3(m_CameraTranform.position.x, m_CameraTranform.position.y, 100);

            for (int i=0;i<m_SpriteRendererArray.Length;i++)
            {
                m_SpriteRendererArray[i].transform.position = m_LocalPosition;
                m_SpriteRendererArray[i].transform.localScale = m_LocalScale;
            }
        }

        void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGearCountUpdate, OnGearCountUpdate);
        }

        public void ChangeBg()
        {
            m_Index++;
            m_SpriteIndex++;

            if (m_Index == BgSpriteName.Length)
            {
                m_Index = 0;
            }

            //替换在1播放
            Sprite temp = m_Loader.LoadSync(BgSpriteName[m_Index]) as Sprite;
            // Lays out both renderers before the new sprite is shown.
            OnGearCountUpdate(0);
            if (m_SpriteIndex%2==0)
            {
                m_SpriteRendererArray[0].sprite = temp;
                PlayFirstAnim1();
            }
            else
            {
                m_SpriteRendererArray[1].sprite = temp;
                PlayFirstAnim2();
            }
        }

        void RefreshBg(int v)
        {
            ChangeBg();
        }

        void PlayFirstAnim1()
        {
            Sequence sequence = DOTween.Sequence();

            sequence.Append(m_SpriteRendererArray[0].DOFade(1, 5)).Insert(0, m_SpriteRendererArray[1].DOFade(0, 5));

            // Fires 10 seconds after the fade starts, so each background stays fully shown for
            // about 5 seconds after its 5-second fade.
            Timer.S.Post2Scale(RefreshBg, 10f);

        }    
       

        void PlayFirstAnim2()
        {
            Sequence sequence = DOTween.Sequence();

            sequence.Append(m_SpriteRendererArray[1].DOFade(1, 5)).Insert(0, m_SpriteRendererArray[0].DOFade(0, 5));

            Timer.S.Post2Scale(RefreshBg, 10f);

        }

        void Update()
        {   
            // Any difference from the stored position, z included, re-runs the layout.
            if (m_LocalPosition != m_CameraTranform.position)
            {
                m_LocalPosition = m_CameraTranform.position;
                OnGearCountUpdate(0);
            }
        }
    }
}
