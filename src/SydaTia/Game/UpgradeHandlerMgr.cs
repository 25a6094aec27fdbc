using System;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        public UpgradeHandlerMgr() { }

        /// <summary>
        /// Returns null for an empty name, an unknown type, a constructor failure or a type that is
        /// not an UpgradeHandler.
        /// </summary>
        public static UpgradeHandler CreateItemHandler(string className)
        {
            if (string.IsNullOrEmpty(className)) return null;

            // Without an assembly name, Type.GetType searches only the calling assembly and
            // mscorlib, so pass a namespace-qualified name like SydaTia.Game.GravityHandler.
            var type = Type.GetType(className);

            if (type == null)
            {
                Log.e("Not Find Handler Class:" + className);
                return null;
            }

            try
            {
                // true lets a non-public parameterless constructor be used.
                var handler = Activator.CreateInstance(type, true);
                return handler as UpgradeHandler;
            }
            catch (Exception e)
            {
                Log.e(e);
            }

            return null;
        }

    }
}
