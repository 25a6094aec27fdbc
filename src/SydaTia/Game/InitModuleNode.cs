/*
 * Startup step that loads ad data and adds the UI data, input, common resource, guide and gameplay
 * modules, with colour setup between them. It then initialises the sign system and runs the
 * security check, finishing within OnBegin.
 */
using Qarth;

namespace SydaTia.Game
{
    public class InitModuleNode : ExecuteNode
    {

        public InitModuleNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);

            TSingleton<AdsMgr>.S.InitAllAdData();

            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();
            GameMgr.S.AddCom<GuideModule>();
            TSingleton<ColorModule>.S.Init();

            GameMgr.S.AddCom<GameplayMgr>();

            TSingleton<SignSystem>.S.InitSignSystem();       // 确保所有的module加载完成后，才初始化签名配置
            TSingleton<SecurityMgr>.S.DoSecurityChecker();   // 最后

            isFinish = true;
        }
    }
}
