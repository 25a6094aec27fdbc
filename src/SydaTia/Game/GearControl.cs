/*
 * Builds and lays out the row of gears. StartSimulate creates one Gear per GearInfo in the
 * player's list and measures the top-to-bottom span. It then listens for gear-count upgrades,
 * which append only the new gears, and for the camera's size rate, which lifts the gear root and
 * the cut edge. Each gear-count pass sends OnGearCountUpdate so the camera refits. Update moves
 * every gear's local y on a travelling sine wave whose height decays outside crazy mode.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Qarth;
using LitJson;

namespace SydaTia.Game
{
    /// <summary>
    /// 齿轮控制
    /// </summary>
    public class GearControl : ISimulateControl
    {
        [SerializeField] private Transform m_GearRoot;
        [SerializeField] private Vector3 m_GearSize;
        [SerializeField] private Transform m_RightEdge;

        [SerializeField] private Transform m_Bottom;
        [SerializeField] private Transform m_Top;

        protected float m_Degree;
        [SerializeField] private float m_RadiumY = 0.5f;

        [SerializeField] private Transform m_CutEdge;
        private GameObject m_GearPrefab;

        private bool m_CrazyMode;

        private bool m_IsStart;

        private float m_Size;

        public override void StartSimulate()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCameraSizeUpdate, AdjustGearRoot);

            List<GearInfo> gearList = DataClassHandler<PlayerInfo>.data.GetGearInfoList();

            for (int i = 0; i < gearList.Count; i++)
            {
                AddNewGear(gearList[i], i);
            }

            // Vertical span between the markers, multiplied by the camera rate in AdjustGearRoot.
            m_Size = m_Top.position.y - m_Bottom.position.y;

            UpgradeHandler handle = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.GearCount);
            handle.On_ValueUpdateEvent += OnGearCountUpdate;
            // Makes the camera fit the initial row once all gears exist.
            TSingleton<EventSystem>.S.Send(EventID.OnGearCountUpdate);

            m_IsStart = true;
        }

        protected void OnGearCountUpdate()
        {
            //如果兔牙数量大于了当前rootChildCount
            List<GearInfo> gearList = DataClassHandler<PlayerInfo>.data.GetGearInfoList();

            int currentGear = m_GearRoot.childCount;
            // Only entries past the current child count are created, which relies on the list
            // order matching the order of the children.
            for (int i = currentGear; i < gearList.Count;i++)
            {
                AddNewGear(gearList[i], i);
            }

            TSingleton<EventSystem>.S.Send(EventID.OnGearCountUpdate);
        }

        protected void AddNewGear(GearInfo info, int index)
        {
            Gear gear = CreateGear();
            gear.SetGearInfo(info, index);
            // CreateGear has already parented the gear, so childCount - 1 is its own index.
            // Example: the third gear sits at 2 times m_GearSize.x.
            Vector3 position = new Vector3((m_GearRoot.childCount - 1) * m_GearSize.x, 0, 0);
            gear.transform.localPosition = position;
            gear.BasePosition = position;
            Vector3 rightPosition = m_RightEdge.position;
            // Moves the right edge to 1.8 units past the newest gear's world x.
            rightPosition.x = gear.transform.position.x + 1.8f;
            m_RightEdge.position = rightPosition;
        }

        protected void OnDestroy()
        {
            // Subscriptions exist only after StartSimulate, so a control that never started skips
            // removing them.
            if (!m_IsStart)
            {
                return;
            }
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCameraSizeUpdate, AdjustGearRoot);
            DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.GearCount).On_ValueUpdateEvent -= OnGearCountUpdate;
        }

        private void AdjustGearRoot(int v, params object[] param)
        {
            if(param == null || param.Length == 0)
            {
                return;
            }

            // r is the camera's limit-to-initial size ratio. Example: r 1.5 and a span of 10 with
            // more than two gears give y = 15 * 0.35 = 5.25. With exactly two gears the factor is
            // 0.2.
            float r = (float)param[0];
            float y = r * m_Size;
            int count = DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count;
            if(count == 2)
            {
                y *= 0.2f;
            }
            else
            {
                y *= 0.35f;
            }
            Vector3 p = new Vector3(m_GearRoot.position.x, y, m_GearRoot.position.z);
            m_GearRoot.position = p;
            // The cut edge follows the root, staying 2 units below it.
            m_CutEdge.position = new Vector3(m_CutEdge.position.x, p.y - 2, m_CutEdge.position.z);
        }

        protected Gear CreateGear()
        {
            if(m_GearPrefab == null)
            {
                // The prefab is loaded once and cached for every later gear.
                ResLoader gearLoader = ResLoader.Allocate("Gear");
                m_GearPrefab = gearLoader.LoadSync("GearPrefab") as GameObject;
            }

            GameObject gearGO = Instantiate(m_GearPrefab, m_GearRoot);
            return gearGO.GetComponent<Gear>();
        }

        protected void Update()
        {
            if(!m_IsStart)
            {
                return;
            }
            if (!GameplayMgr.S.isCrazyMode)
            {
                // Outside crazy mode the wave height shrinks by 0.001 per frame and is clamped at
                // 0. Crazy mode holds it at 0.5.
                if (TSingleton<SimulationValueControl>.S.gearWaveHeight.value > 0)
                {
                    TSingleton<SimulationValueControl>.S.gearWaveHeight.AddMultipleValue(-0.001f);

                    if (TSingleton<SimulationValueControl>.S.gearWaveHeight.value < 0)
                    {
                        TSingleton<SimulationValueControl>.S.gearWaveHeight.SetMultipleValue(0);
                    }
                }
            }
            else
            {
                TSingleton<SimulationValueControl>.S.gearWaveHeight.SetMultipleValue(0.5f);
            }

            m_CrazyMode = true;
            // The wave phase advances 6 degrees per frame and wraps past 360.
            m_Degree += 6;

            if (m_Degree > 360)
            {
                m_Degree -= 360;
            }

            int currentChild = m_GearRoot.childCount;
            // Gears are spread evenly over one wave period. Example: 4 gears are 90 degrees apart.
            float unitDegree = 360f / currentChild;

            for (int i = 0; i < currentChild; i++)
            {
                float degree = unitDegree * i + m_Degree;

                if (degree > 360)
                {
                    degree -= 360;
                }

                // Each gear's local y is the sine of its phase times the current wave height.
                float posY = Mathf.Sin(degree * Mathf.Deg2Rad) * TSingleton<SimulationValueControl>.S.gearWaveHeight.value;
                Transform unitTransform = m_GearRoot.GetChild(i);
                Vector3 unitPosition = unitTransform.localPosition;
                unitPosition.y = posY;
                unitTransform.localPosition = unitPosition;
            }
        }
    }
}
