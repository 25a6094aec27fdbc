/*
 * Benchmark that creates m_TestCount empty children, each with a Star, in Awake, and records each
 * Star in a map keyed by instance id. Start then times two ways of retrieving the Star for every
 * child: GetComponent, and a map lookup by the child's instance id. TimeDebugger prints each
 * result.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 速度测试脚本
    /// </summary>
    public class MonoSpeedTester : MonoBehaviour
    {
        [SerializeField]private int m_TestCount = 10000;

        private Dictionary<int, Star> m_StarMap = new Dictionary<int, Star>();

        private void Awake()
        {
            for (int i = 0; i < m_TestCount; i++)
            {
                CreateItem();
            }
        }

        private void Start()
        {
            TestGetComponent();
            TestFind();
        }

        protected void CreateItem()
        {
            GameObject gameObject = new GameObject();
            Star star = gameObject.AddComponent<Star>();
            gameObject.transform.SetParent(this.transform);
            // Keyed by the GameObject's instance id, which TestFind looks up.
            m_StarMap.Add(gameObject.GetInstanceID(), star);
        }

        protected void TestGetComponent()
        {
            TimeDebugger.S.Begin("GetComponment");

            for(int i = 0; i < m_TestCount; i++)
            {
                // Child indices 0 to m_TestCount - 1 line up with the created objects only when
                // this transform had no other children before them.
                Star star = this.transform.GetChild(i).GetComponent<Star>();
            }

            TimeDebugger.S.End();

            TimeDebugger.S.Dump();
        }

        protected void TestFind()
        {
            TimeDebugger.S.Begin("TestFind");

            for (int i = 0; i < m_TestCount; i++)
            {
                Star star = null;
                m_StarMap.TryGetValue(this.transform.GetChild(i).gameObject.GetInstanceID(), out star);
            }

            TimeDebugger.S.End();

            TimeDebugger.S.Dump();
        }
    }
}
