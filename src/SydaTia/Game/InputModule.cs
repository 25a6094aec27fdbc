using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Hands the back key to the open panels, the top one first.
    /// </summary>
    public class InputModule : AbstractModule
    {
        protected override void OnComUpdate(float dt)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TMonoSingleton<UIMgr>.S.OnBackKeyDown();
            }
        }
    }
}
