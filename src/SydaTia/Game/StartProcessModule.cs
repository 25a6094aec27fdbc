/*
 * Fixes the startup order: environment setup, table loading, module registration, then login, each
 * appended in turn to the execute container.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 启动流程
    /// </summary>
    public class StartProcessModule : AbstractStartProcess
    {
        public StartProcessModule()
        {

        }

        protected override void InitExechuteContainer()
        {
            Append(new InitEnvironmentNode());
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
