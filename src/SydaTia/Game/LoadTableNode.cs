/*
 * Startup step that adds the TableModule on begin. It then polls each execute until the module
 * reports its tables loaded, which ends the step.
 */
using Qarth;

namespace SydaTia.Game
{
    public class LoadTableNode : ExecuteNode
    {
        private TableModule m_TableModule;
        public LoadTableNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);

            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }
}
