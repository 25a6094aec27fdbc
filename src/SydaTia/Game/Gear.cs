/*
 * A rotating gear built from its GearInfo. SetGearInfo loads the body sprite, lays teeth evenly
 * around it, and starts an endless DOTween spin. It then subscribes to tooth-count, rotate-speed
 * and body changes so each change rebuilds or restarts the matching part, and OnDestroy removes
 * those subscriptions. FixedUpdate pins the gear to its base position once one has been set.
 * Clicking the gear opens the upgrade panel for its GearInfo.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 齿轮
    /// </summary>
    public class Gear : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer m_SpriteRenderer;
        [SerializeField] private Rigidbody2D m_Rigidbody2D;

        //受影响数据
        private GearInfo m_GearInfo;

        /// <summary>
        /// Starts at -1 so the first UpdateTooth always loads the tooth prefab.
        /// </summary>
        private int m_CurrentToothID = -1;
        private int m_CurrentBodyID = -1;

        private ResLoader m_ToothLoader;
        private ResLoader m_SpriteLoader;
        private GameObject m_ToothPrefab;
        private int m_Index;

        private float m_RotateSpeed;

        /// <summary>
        /// Vector3.one marks the base position as unset, and FixedUpdate does nothing until a
        /// different value is assigned.
        /// </summary>
        private Vector3 m_BasePosition = Vector3.one;
        public Vector3 BasePosition
        {
            get
            {
                return m_BasePosition;
            }

            set
            {
                m_BasePosition = value;
            }
        }

        public void SetGearInfo(GearInfo info, int index)
        {
            m_GearInfo = info;
            m_Index = index;
            // The sprite must load first: UpdateTooth sizes the tooth ring from the sprite bounds,
            // and OnToothIDUpdate loads through m_SpriteLoader.
            UpdateSpriteRenderer();
            UpdateTooth();
            OnRotateSpeedUpdate();
            info.GetHandlerByKey(UpgradeKey.ToothCount).On_ValueUpdateEvent += OnToothCountUpdate;
            info.GetHandlerByKey(UpgradeKey.RotateSpeed).On_ValueUpdateEvent += OnRotateSpeedUpdate;
            info.RegisterBodyChangeEvent(UpdateSpriteRenderer);

            //修改动画
            TSingleton<SimulationValueControl>.S.gearRotateSpeed.On_ValueUpdateEvent += OnRotateSpeedUpdate;
        }

        public float gearRadium
        {
            get
            {
                // Returns the full width of the sprite bounds; teeth are placed at 0.55 of this
                // value.
                return m_SpriteRenderer.sprite.bounds.size.x;
            }
        }

        protected void UpdateTooth()
        {
            // The prefab is reloaded and existing teeth discarded only when the tooth id changes.
            // Otherwise the current children are reused and repositioned.
            if (m_GearInfo.GetToothID() != m_CurrentToothID)
            {
                if (m_ToothLoader != null)
                {
                    m_ToothLoader.Recycle2Cache();
                    m_ToothPrefab = null;
                }

                m_ToothLoader = ResLoader.Allocate();
                m_ToothPrefab = m_ToothLoader.LoadSync("ToothPrefab") as GameObject;

                int childCount = transform.childCount;

                if (childCount > 0)
                {
                    while (--childCount >= 0)
                    {
                        Destroy(transform.GetChild(childCount).gameObject);
                    }
                    // Destroy waits for the end of the frame, so the doomed teeth leave the gear
                    // now and the count below starts from zero.
                    transform.DetachChildren();
                }
            }

            IntUpgradeHandler handler = m_GearInfo.GetHandlerByKey(UpgradeKey.ToothCount) as IntUpgradeHandler;
            // The upgrade's effect value gives the tooth count, capped at 21 below.
            int toothCount = handler.effectValue;

            int currentChild = transform.childCount;

            //受效果数据影响:齿个数直至21
            if (toothCount >= 21)
            {
                toothCount = 21;
            }

            //创建齿
            float unitDegree = 360f / toothCount;

            float toothRadium = gearRadium * 0.55f;

            for (int i = 0; i < toothCount; i++)
            {
                Tooth tooth;

                // Indices beyond the existing children get new instances, while earlier indices
                // reuse the child at that index.
                if(i >= currentChild)
                {
                    GameObject gameObject = Instantiate(m_ToothPrefab, this.transform);
                    tooth = gameObject.GetComponent<Tooth>();
                }
                else
                {
                    tooth = transform.GetChild(i).GetComponent<Tooth>();
                }

                float degree = unitDegree * i * Mathf.Deg2Rad;
                float unitX = Mathf.Cos(degree) * toothRadium;
                float unitY = Mathf.Sin(degree) * toothRadium;
                tooth.transform.localPosition = new Vector3(unitX, unitY, 0);
                // Tooth i sits at angle i times unitDegree on the ring and is turned 90 degrees
                // less, so its local up points outward. Example: i = 3 at 30 degrees lands at (0,
                // r) with rotation 0.
                tooth.transform.localRotation = Quaternion.Euler(0, 0, unitDegree * i - 90);
            }

            // Reapplies the tooth sprite to all children, including new ones, before the id is
            // recorded.
            OnToothIDUpdate();
            m_CurrentToothID = m_GearInfo.GetToothID();
        }

        /// <summary>
        /// sprite改变
        /// </summary>
        protected void UpdateSpriteRenderer()
        {
            if (m_SpriteLoader != null)
            {
                m_SpriteLoader.Recycle2Cache();
                m_SpriteLoader = null;
            }

            m_SpriteLoader = ResLoader.Allocate();
            // The body sprite path comes from the skin table entry for the GearInfo's body id, and
            // the previous loader is recycled first.
            Sprite gearSprite = m_SpriteLoader.LoadSync(TDSkinTable.GetData(m_GearInfo.m_BodyId).icon) as Sprite;
            m_SpriteRenderer.sprite = gearSprite;
            // A body change also changes the tooth icon, so every tooth is repainted.
            OnToothIDUpdate();
        }

        protected void OnToothCountUpdate()
        {
            UpdateTooth();
        }

        protected void OnRotateSpeedUpdate()
        {
            // Kills the running rotation tween first, otherwise each speed change would stack
            // another endless loop.
            transform.DOKill();

            FloatUpgradeHandler handler = m_GearInfo.GetHandlerByKey(UpgradeKey.RotateSpeed) as FloatUpgradeHandler;

            //受效果数据影响：转一圈要多少时间
            float time = 60.0f / (handler.effectValue * TSingleton<SimulationValueControl>.S.gearRotateSpeed.value);
            float rotZ = 360;

            // Even indices turn clockwise and odd ones counterclockwise, so neighbouring gears
            // spin in opposite directions.
            if (m_Index % 2 == 0)
            {
                rotZ = -360;
            }

            // Adds a full turn about the world z axis each loop, linearly and without end.
            transform.DORotate(Vector3.forward * rotZ, time, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
        }

        private void OnDestroy()
        {
            // Without SetGearInfo no subscriptions exist, so there is nothing to remove.
            if (m_GearInfo == null)
            {
                return;
            }
            m_GearInfo.GetHandlerByKey(UpgradeKey.ToothCount).On_ValueUpdateEvent -= OnToothCountUpdate;
            m_GearInfo.GetHandlerByKey(UpgradeKey.RotateSpeed).On_ValueUpdateEvent -= OnRotateSpeedUpdate;
            m_GearInfo.UnregisterBodyChangeEvent(UpdateSpriteRenderer);
            TSingleton<SimulationValueControl>.S.gearRotateSpeed.On_ValueUpdateEvent -= OnRotateSpeedUpdate;
        }

        private void OnMouseUp()
        {
            // The panel opens only when the click did not land on UI.
            if (UIHelper.IsPointOverGameObject() == false)
            {
                UIMgr.S.OpenPanel(UIID.GearUpgradePanel, m_GearInfo);
                EventSystem.S.Send(EventID.OnOpenGearUpgradePanel);
            }
        }

        protected void OnToothIDUpdate()
        {
            int currentChild = transform.childCount;
            // Uses the loader allocated in UpdateSpriteRenderer, so that method must have run
            // first.
            Sprite toothSprite = m_SpriteLoader.LoadSync(TDSkinTable.GetData(m_GearInfo.m_BodyId).toothIcon) as Sprite;

            for (int i = 0; i < currentChild; i++)
            {
                transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = toothSprite;
            }
        }

        private void FixedUpdate()
        {
            if (m_BasePosition == Vector3.one)
            {
                return;
            }

            // In crazy mode only x is pinned, keeping the y written by the wave in
            // GearControl.Update. Otherwise the whole local position, including that y, is reset
            // to the base each physics step.
            if (GameplayMgr.S.isCrazyMode)
            {
                var localP = transform.localPosition;

                localP.x = BasePosition.x;

                transform.localPosition = localP;
            }
            else
            {
                transform.localPosition = m_BasePosition;
            }

            m_Rigidbody2D.angularVelocity = m_RotateSpeed;
        }
    }
}
