/*
 * Startup step that only logs its name and finishes on its first execute.
 */
using Qarth;

namespace SydaTia.Game
{
    public class LoginNode : ExecuteNode
    {

        public LoginNode()
        {
        }

        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);
            isFinish = true;
        }
    }
}
