// Stand-in for the Qarth framework: the UI manager, panels, the panel table and list views.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public enum PanelType
    {
        Panel,
    }

    public enum EngineUI
    {
        FloatMessagePanel,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
    }

    public enum SDKUI
    {
        AdDisplayer,
        OfficialVersionAdPanel,
    }

    public enum BackKeyCodeResult
    {
        NONE,
        PROCESS_AND_BLOCK,
    }

    public class PanelData
    {
        public static string PREFIX_PATH = "{0}";

        internal string m_Path;
    }

    public class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }

    public static class UIDataTable
    {
        static readonly Dictionary<object, PanelData> s_Panels = new Dictionary<object, PanelData>();
        static bool s_ABMode;

        public static void SetABMode(bool abMode)
        {
            s_ABMode = abMode;
        }

        public static void AddPanelData(Enum uiid, string name, string path, bool singleton, int type)
        {
            s_Panels[uiid] = new PanelData { m_Path = string.Format(PanelData.PREFIX_PATH, path) };
        }

        internal static PanelData Get(object uiid)
        {
            PanelData data;
            return s_Panels.TryGetValue(uiid, out data) ? data : null;
        }
    }

    /// <summary>
    /// Opens panels by id: the first open makes the panel from its prefab and runs OnUIInit, then
    /// each open runs OnPanelOpen with the arguments and OnOpen. Closing runs OnClose, drops the
    /// events the panel registered, closes the panels it depends on and destroys it.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();

        /// <summary>
        /// The open panels, the top one last.
        /// </summary>
        public List<AbstractPanel> openPanels { get { return m_Panels; } }

        public AbstractPanel OpenPanel(Enum uiid, params object[] args)
        {
            AbstractPanel panel = FindPanel(uiid);
            if (panel == null)
            {
                PanelData data = UIDataTable.Get(uiid);
                if (data == null)
                {
                    Log.e("No panel registered for " + uiid);
                    return null;
                }
                GameObject go = Instantiate(ResLoader.Allocate().LoadSync(data.m_Path) as GameObject, transform);
                panel = go.GetComponent<AbstractPanel>();
                panel.m_UIID = uiid;
                m_Panels.Add(panel);
                panel.OnUIInit();
            }
            panel.OnPanelOpen(args ?? new object[0]);
            if (!panel.m_Closed)
            {
                panel.OnOpen();
            }
            return panel;
        }

        public AbstractPanel FindPanel(Enum uiid)
        {
            foreach (AbstractPanel panel in m_Panels)
            {
                if (panel.m_UIID.Equals(uiid))
                {
                    return panel;
                }
            }
            return null;
        }

        public void ClosePanelAsUIID(Enum uiid)
        {
            AbstractPanel panel = FindPanel(uiid);
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            if (panel.m_Closed)
            {
                return;
            }
            panel.m_Closed = true;
            m_Panels.Remove(panel);
            panel.OnClose();
            foreach (KeyValuePair<object, EventSystem.OnEvent> pair in panel.m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister((IConvertible)pair.Key, pair.Value);
            }
            foreach (AbstractPanel depend in panel.m_Depends)
            {
                ClosePanel(depend);
            }
            Destroy(panel.gameObject);
        }

        /// <summary>
        /// The back key goes to the top panel first, down until one blocks it.
        /// </summary>
        public void OnBackKeyDown()
        {
            for (int i = m_Panels.Count - 1; i >= 0; i--)
            {
                if (m_Panels[i].OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    return;
                }
            }
        }
    }

    public class AbstractPanel : MonoBehaviour
    {
        internal Enum m_UIID;
        internal bool m_Closed;
        internal readonly List<KeyValuePair<object, EventSystem.OnEvent>> m_Events = new List<KeyValuePair<object, EventSystem.OnEvent>>();
        internal readonly List<AbstractPanel> m_Depends = new List<AbstractPanel>();

        protected internal virtual void OnUIInit()
        {
        }

        protected internal virtual void OnPanelOpen(params object[] args)
        {
        }

        protected internal virtual void OnOpen()
        {
        }

        protected internal virtual void OnClose()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        public Sprite FindSprite(string spriteName)
        {
            return Resources.Load(Resources.FindPath(spriteName)) as Sprite ?? new Sprite(spriteName);
        }

        protected void RegisterEvent<T>(T key, EventSystem.OnEvent fun) where T : IConvertible
        {
            if (TSingleton<EventSystem>.S.Register(key, fun))
            {
                m_Events.Add(new KeyValuePair<object, EventSystem.OnEvent>(key, fun));
            }
        }

        protected void OpenDependPanel<T>(T uiid, int sortIndex, params object[] args) where T : Enum
        {
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(uiid, args);
            if (panel != null && !m_Depends.Contains(panel))
            {
                m_Depends.Add(panel);
            }
        }
    }

    public class AbstractAnimPanel : AbstractPanel
    {
        protected Action m_OnHideCompletedListener;
    }

    /// <summary>
    /// Makes one cell a data item from the cell prefab and hands each to the cell renderer.
    /// </summary>
    public class IUListView : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Cell;
        Action<Transform, int> m_CellRenderer;

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public void SetDataCount(int count)
        {
            while (transform.childCount > count)
            {
                Destroy(transform.GetChild(transform.childCount - 1).gameObject);
            }
            while (transform.childCount < count)
            {
                Instantiate(m_Cell, transform).name = transform.childCount - 1 + string.Empty;
            }
            for (int i = 0; i < count; i++)
            {
                if (m_CellRenderer != null)
                {
                    m_CellRenderer(transform.GetChild(i), i);
                }
            }
        }
    }

    public class USimpleListView : IUListView
    {
    }

    public class IUListItemView : MonoBehaviour
    {
    }

    public class UListItemView : IUListItemView
    {
    }

    /// <summary>
    /// A UI element that stands over a point of the world.
    /// </summary>
    public class WorldUIBindPos : MonoBehaviour
    {
        public Vector3 followPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }
}
