// Stand-in for the Qarth framework: the event system and the timer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public enum EngineEventID
    {
        OnApplicationPauseChange,
        OnApplicationQuit,
    }

    public enum SDKEventID
    {
        OnPurchaseSuccess,
    }

    /// <summary>
    /// Handlers are kept per key; a key is an enum value, so keys of different enums never meet.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        public delegate void OnEvent(int key, params object[] param);

        readonly Dictionary<object, List<OnEvent>> m_Handlers = new Dictionary<object, List<OnEvent>>();

        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(key, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(key, list);
            }
            if (list.Contains(fun))
            {
                return false;
            }
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(key, out list))
            {
                list.Remove(fun);
            }
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(key, out list) || list.Count == 0)
            {
                return false;
            }
            int id = key.ToInt32(null);
            foreach (OnEvent fun in list.ToArray())
            {
                fun(id, param);
            }
            return true;
        }
    }

    /// <summary>
    /// Posts callbacks after a delay in scaled time (the frames) or real time (which also runs
    /// while the app is away); the callback gets its tick count from 1, and a repeat count of -1
    /// never ends.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        class Item
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public float next;
            public int repeat;
            public int count;
            public bool real;
        }

        readonly List<Item> m_Items = new List<Item>();
        int m_NextID;

        public int Post2Scale(Action<int> callback, float interval, int repeat = 1)
        {
            return Post(callback, interval, repeat, false);
        }

        public int Post2Really(Action<int> callback, float interval, int repeat = 1)
        {
            return Post(callback, interval, repeat, true);
        }

        int Post(Action<int> callback, float interval, int repeat, bool real)
        {
            Item item = new Item { id = ++m_NextID, callback = callback, interval = interval, repeat = repeat, real = real };
            item.next = Now(real) + interval;
            m_Items.Add(item);
            return item.id;
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        static float Now(bool real)
        {
            return real ? Time.realtimeSinceStartup : Time.time;
        }

        void Update()
        {
            foreach (Item item in m_Items.ToArray())
            {
                if (!m_Items.Contains(item) || Now(item.real) < item.next - 1e-4f)
                {
                    continue;
                }
                item.count++;
                item.next += item.interval;
                if (item.repeat > 0 && item.count >= item.repeat)
                {
                    m_Items.Remove(item);
                }
                item.callback(item.count);
            }
        }
    }
}
