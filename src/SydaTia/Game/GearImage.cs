/*
 * Draws one gear in the UI: a body sprite, a ring of tooth images around it, and an endless
 * DOTween rotation. SetGearImage binds a GearInfo and draws body, teeth and rotation once. It then
 * subscribes to body changes and to the tooth-count and rotate-speed handlers, so that each
 * redraws only its own part. UnBindEvent reverses those subscriptions, recycles the tooth loader
 * and resets the tooth ID. It runs before rebinding to another gear and again in OnDestroy. The
 * panel supplies every sprite, so it has to be stored before any drawing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;
namespace SydaTia.Game
{
    public class GearImage : MonoBehaviour
    {
        [SerializeField] private Image m_GearImage;
        [SerializeField] private Transform m_ToothRoot;
        private GearInfo m_GearInfo;
        private ResLoader m_ToothLoader;
        private ResLoader m_SpriteLoader;
        private GameObject m_ToothPrefab;

        private int m_Index;
        /// <summary>
        /// The width of the gear image. The tooth ring radius below is 0.55 of this value.
        /// </summary>
        public float gearRadium{
            get{
                return m_GearImage.rectTransform.sizeDelta.x;
            }
        }
        /// <summary>
        /// Starts at -1 so the first UpdateTooth loads the tooth prefab unless GetToothID also
        /// returns -1. UnBindEvent resets it so a rebind reloads.
        /// </summary>
        private int m_CurrentToothID= -1;
        private UpgradeButtonHolderPanel m_Panel;
        public void SetGearImage(GearInfo info, int index, UpgradeButtonHolderPanel panel)
        {
            // Rebinding the same GearInfo, for example when a list cell is rendered again, returns
            // early. This leaves teeth, tween and subscriptions untouched instead of doubling
            // them.
            if (m_GearInfo == info)
            {
                return;
            }

            if (m_GearInfo != null)
            {
                UnBindEvent();
            }

            m_Panel = panel;
            m_GearInfo = info;
            m_Index = index;
            UpdateImage();
            UpdateTooth();
            UpdateRotateSpeed();
            // Subscriptions are added only after the first draw. UnBindEvent must remove exactly
            // these three.
            info.RegisterBodyChangeEvent(UpdateImage);
            info.GetHandlerByKey(UpgradeKey.ToothCount).On_ValueUpdateEvent += OnToothCountUpdate;
            info.GetHandlerByKey(UpgradeKey.RotateSpeed).On_ValueUpdateEvent += OnRotateSpeedUpdate;
        }

        public void UnBindEvent()
        {
            if (m_GearInfo == null)
            {
                return;
            }

            m_GearInfo.GetHandlerByKey(UpgradeKey.ToothCount).On_ValueUpdateEvent -= OnToothCountUpdate;
            m_GearInfo.GetHandlerByKey(UpgradeKey.RotateSpeed).On_ValueUpdateEvent -= OnRotateSpeedUpdate;
            m_GearInfo.UnregisterBodyChangeEvent(UpdateImage);
            m_ToothLoader.Recycle2Cache();
            m_ToothLoader = null;
            m_CurrentToothID = -1;
            m_GearInfo = null;
        }

        private void UpdateImage()
        {
            if (m_Panel == null)
            {
                return;
            }
            // The body sprite comes from the skin table's icon for the gear's body ID. Tooth
            // sprites are refreshed as well, because the tooth icon is looked up from the same
            // skin entry.
            m_GearImage.sprite = m_Panel.FindSprite(TDSkinTable.GetData(m_GearInfo.m_BodyId).icon);
            OnToothIDChange();
        }

        private void UpdateTooth()
        {
            if (m_GearInfo == null)
            {
                return;
            }
            // A new loader and prefab are fetched only when the tooth ID changes. The previous
            // loader is recycled first so each GearImage holds one loader at a time.
            if (m_GearInfo.GetToothID() != m_CurrentToothID)
            {
                if (m_ToothLoader != null)
                {
                    m_ToothLoader.Recycle2Cache();
                    m_ToothPrefab = null;
                }
                m_ToothLoader = ResLoader.Allocate();
                m_ToothPrefab = m_ToothLoader.LoadSync("ToothImagePrefab") as GameObject;

                int currentToothCount = m_ToothRoot.childCount;
                if (currentToothCount > 0)
                {
                    while ((--currentToothCount) >= 0)
                    {
                        Destroy(m_ToothRoot.GetChild(currentToothCount).gameObject);
                    }
                }
            }

            // Object.Destroy takes effect at the end of the frame. Old teeth therefore still count
            // as children while the new ones are added, and OnToothIDChange below also reaches
            // them.
            int c = m_ToothRoot.childCount;
            if (c > 0)
            {
                while ((--c) >= 0)
                {
                    Destroy(m_ToothRoot.GetChild(c).gameObject);
                }
            }
            IntUpgradeHandler toothCountHandler = m_GearInfo.GetHandlerByKey(UpgradeKey.ToothCount) as IntUpgradeHandler;
            int toothCount = toothCountHandler.effectValue;
            var currentCount = m_ToothRoot.childCount;

            // At most 21 teeth are drawn. A count of 0 gives an infinite step, but the loop then
            // runs zero times.
            if(toothCount > 21)
            {
                toothCount = 21;
            }
            // Teeth are spaced evenly around the ring. For example, 8 teeth give a 45° step, and
            // with a 100-wide gear the radius is 55. Tooth 2 then sits at 90°, at (0, 55), with
            // rotation 0.
            float degreeStep = 360f/toothCount;
            float radium = gearRadium*0.55f;
            for (int i = 0; i < toothCount; i++)
            {
                var go = Instantiate(m_ToothPrefab, m_ToothRoot);
                float radian = degreeStep*i*Mathf.Deg2Rad;
                float x = Mathf.Cos(radian) * radium;
                float y = Mathf.Sin(radian) * radium;
                go.transform.localPosition = new Vector3(x, y, 0);
                // Rotating by the angle minus 90° turns the prefab's local up axis to point away
                // from the centre.
                go.transform.localRotation = Quaternion.Euler(0,0,(degreeStep*i - 90) );
            }

            OnToothIDChange();
            m_CurrentToothID = m_GearInfo.GetToothID();
        }

        private void UpdateRotateSpeed()
        {
            // Killing the running tween first keeps speed updates from stacking several rotations
            // on this transform.
            this.transform.DOKill();

            // time of rotate 360'
            FloatUpgradeHandler speedHandler = m_GearInfo.GetHandlerByKey(UpgradeKey.RotateSpeed) as FloatUpgradeHandler;
            // Gives the seconds for one full turn, so effectValue times the global multiplier
            // works as turns per minute. For example, 2 × 1 gives 60 / 2 = 30 s per turn.
            float time = 60/(speedHandler.effectValue*TSingleton<SimulationValueControl>.S.gearRotateSpeed.value);
            float rotate = 360f;
            // Even-indexed gears turn to negative z and odd ones to positive z, so neighbouring
            // gears in the list spin opposite ways.
            if(m_Index%2 == 0)
            {
                rotate  = -360f;
            }
            // SetLoops(-1) repeats forever, and Linear keeps the speed constant. FastBeyond360
            // makes the full 360° target a whole turn rather than no motion.
            this.transform.DORotate(new Vector3(0, 0, rotate), time, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        }

        private void OnRotateSpeedUpdate()
        {
            UpdateRotateSpeed();
        }

        private void OnToothCountUpdate()
        {
            UpdateTooth();
        }

        private void OnToothIDChange()
        {
            int count = m_ToothRoot.childCount;
            // Uses m_Panel and m_GearInfo without checks. It is reached only after SetGearImage
            // has set both.
            var sprite = m_Panel.FindSprite(TDSkinTable.GetData(m_GearInfo.m_BodyId).toothIcon);
            for (int i = 0; i < count; i++)
            {
                m_ToothRoot.GetChild(i).GetComponent<Image>().sprite = sprite;
            }
        }
        
        /// <summary>
        /// Unbinding here stops the GearInfo events from calling into a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            UnBindEvent();
        }
    }
}
