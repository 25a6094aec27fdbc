/*
 * Rating prompt panel. Opening it records the visit and opens a mask panel. OK opens the store's
 * rating page, marks the player as having rated and closes; Cancel and the back key only close.
 */
using Qarth;
using UnityEngine.UI;
using UnityEngine;
namespace SydaTia.Game
{
    public class RatePanel : AbstractPanel
    {
        [SerializeField]
        private Button m_OKButton;
        [SerializeField]
        private Button m_CancelButton;

        protected override void OnUIInit()
        {
            m_OKButton.onClick.AddListener(OnClickOKButton);
            m_CancelButton.onClick.AddListener(OnClickCancelButton);
        }

		protected override void OnPanelOpen(params object[] args)
		{
            TSingleton<SocialMgr>.S.RecordOpenRatePanel();
			base.OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1);
		}

		public override BackKeyCodeResult OnBackKeyDown()
		{
			this.CloseSelfPanel();
			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}

		void OnClickOKButton()
        {
            TSingleton<SocialMgr>.S.OpenMarketRatePage();
            // Only the OK path sets the grade state; cancelling leaves it unchanged.
            DataClassHandler<PlayerInfo>.data.SetGradeState(true);
            CloseSelfPanel();
        }

        void OnClickCancelButton()
        {
            CloseSelfPanel();
        }
    }
}
