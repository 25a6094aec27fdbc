/*
 * Looks up ButtonUpdater subclasses by type name, creates them by reflection and caches one
 * instance per name. Callers then use the instance's UpdateButtonUI to draw an upgrade button for
 * a handler.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 按钮更新类
    /// </summary>
    public class ButtonUpdater
    {
        /// <summary>
        /// Shared across all callers and never cleared, so each name is resolved only once per run.
        /// </summary>
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        /// <summary>
        /// 通过名字获取动态绑定的类
        /// </summary>
        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            // A failed lookup stores null under the name, so later calls return that cached null
            // without another reflection attempt or log.
            if (!m_UpdaterMap.TryGetValue(name, out updater)) {
                updater = CreateButtonUpdater(name);
                m_UpdaterMap.Add(name, updater);
            }

            return updater;
        }

        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (String.IsNullOrEmpty(className))
            {
                return null;
            }

            // Type.GetType needs a namespace-qualified name, e.g.
            // "SydaTia.Game.ButtonUpdate_Normal", when the type is in the calling assembly.
            Type type = Type.GetType(className);
            if (null == type)
            {
                Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }
            try
            {
                // The true argument allows a non-public parameterless constructor. The as-cast
                // yields null for a type that is not a ButtonUpdater.
                object instance = Activator.CreateInstance(type, true);

                return instance as ButtonUpdater;
            }
            catch (Exception e)
            {
                Log.e(e);
            }
            return null;
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        public virtual void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {

        }
    }
}
