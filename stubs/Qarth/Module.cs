// Stand-in for the Qarth framework: modules on a module manager, the start process made of nodes
// that run in order, and the guide.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class AbstractModule
    {
        internal void Awake()
        {
            OnComAwake();
        }

        internal void Update()
        {
            OnComUpdate(Time.deltaTime);
        }

        protected virtual void OnComAwake()
        {
        }

        protected virtual void OnComUpdate(float dt)
        {
        }
    }

    /// <summary>
    /// The app's root object: it holds the modules, updates them each frame and tells the event
    /// system when the app pauses, resumes or quits.
    /// </summary>
    public class AbstractModuleMgr : MonoBehaviour
    {
        readonly List<AbstractModule> m_Modules = new List<AbstractModule>();

        public T AddCom<T>() where T : AbstractModule, new()
        {
            T module = new T();
            m_Modules.Add(module);
            module.Awake();
            return module;
        }

        public T GetCom<T>() where T : AbstractModule
        {
            foreach (AbstractModule module in m_Modules)
            {
                if (module is T)
                {
                    return (T)module;
                }
            }
            return null;
        }

        protected void Update()
        {
            for (int i = 0; i < m_Modules.Count; i++)
            {
                m_Modules[i].Update();
            }
        }

        void OnApplicationPause(bool pause)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pause);
        }

        void OnApplicationQuit()
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationQuit);
        }
    }

    public class ExecuteNode
    {
        public bool isFinish { get; set; }

        public virtual void OnBegin()
        {
        }

        public virtual void OnExecute()
        {
        }
    }

    /// <summary>
    /// Runs its nodes one after another, each until it says it has finished, then tells the finish
    /// listener.
    /// </summary>
    public abstract class AbstractStartProcess : AbstractModule
    {
        readonly List<ExecuteNode> m_Nodes = new List<ExecuteNode>();
        int m_Index;
        bool m_Begun;
        bool m_Finished;
        Action m_FinishListener;

        public void SetFinishListener(Action listener)
        {
            m_FinishListener = listener;
        }

        protected abstract void InitExechuteContainer();

        protected void Append(ExecuteNode node)
        {
            m_Nodes.Add(node);
        }

        protected override void OnComAwake()
        {
            InitExechuteContainer();
        }

        protected override void OnComUpdate(float dt)
        {
            while (m_Index < m_Nodes.Count)
            {
                ExecuteNode node = m_Nodes[m_Index];
                if (!m_Begun)
                {
                    m_Begun = true;
                    node.OnBegin();
                }
                if (!node.isFinish)
                {
                    node.OnExecute();
                }
                if (!node.isFinish)
                {
                    return;
                }
                m_Index++;
                m_Begun = false;
            }
            if (!m_Finished)
            {
                m_Finished = true;
                if (m_FinishListener != null)
                {
                    m_FinishListener();
                }
            }
        }
    }

    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        public bool isTracking { get; private set; }

        public void StartGuideTrack()
        {
            isTracking = true;
            Log.i("Guide: tracking started");
        }
    }
}
