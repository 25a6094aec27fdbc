/*
 * Offers a fixed gold bonus that the player can claim, doubled, by watching a reward ad. The panel
 * closes itself at once when no reward ad is ready. A successful ad grants twice the amount, bumps
 * the shared ad counter and may open the rate panel. The close button and the end of the hide
 * animation both close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class BonusPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_CloseButton;
        [SerializeField] private Button m_DoubleGet;
        [SerializeField] private Text m_GetCountLabel;

        private long m_BackGetcount;
        private IntUpgradeHandler m_PriceHandler;
        /// <summary>
        /// An optional tag appended to the ad label. Because the field is not reset, a later open
        /// without a tag keeps the previous value.
        /// </summary>
        private string m_Tag = "nil";

        protected override void OnUIInit()
        {
            base.OnUIInit();
            // When AbstractAnimPanel finishes its hide animation, the panel is actually closed.
            m_OnHideCompletedListener = () => CloseSelfPanel();
            m_CloseButton.onClick.AddListener(OnCloseClick);
            m_DoubleGet.onClick.AddListener(OnDoubleGetClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (false == TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                CloseSelfPanel();
                return;
            }

            m_PriceHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.StarPrice) as IntUpgradeHandler;
            // The bonus is 3000 times the StarPrice effect value plus 100; an effect value of 5
            // gives 15100.
            m_BackGetcount = 3000 * m_PriceHandler.effectValue;
            m_BackGetcount = m_BackGetcount + 100;
            // The tag is taken only when exactly two arguments are passed. args[0] is not read
            // here.
            if (2 == args.Length)
            {
                m_Tag = (string) args[1];
            }
            
            m_GetCountLabel.text = "$" + BigIntHelper.Convert2CurrencyFormat(m_BackGetcount.ToString(), 3);
        }

        void OnDoubleGetClick()
        {
            DG.Tweening.ShortcutExtensions.DOScale(m_DoubleGet.transform, 0.88f, 0.1f).SetLoops(2, LoopType.Yoyo);
            AdDisplayer.Builder()
                .SetPlacementID("BounsReward")
                .SetOnAdShowResultCallback(OnShowCallBack)
                .Show("BonusEarn" + m_Tag);
        }

        void OnShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if(isShowSuccess && isRewardSuccess)
            {
                // Shows the base amount with "x 2" while crediting double; 15100 shows "+15100 x
                // 2" and adds 30200.
                TSingleton<FloatMessage>.S.ShowMsg("+" + (m_BackGetcount).ToString() + " x " + 2);
                DataClassHandler<PlayerInfo>.data.AddGoldCount(2 * m_BackGetcount);
                CloseSelfPanel();
                DataClassHandler<PlayerInfo>.data.AddAdCount();
                // Same rule as the offline panel: this opens the rate panel while the ad count is
                // 15 to 19 and the grade state is false.
                if (false == DataClassHandler<PlayerInfo>.data.GetGradeState() && 3 == DataClassHandler<PlayerInfo>.data.GetAdCount()/5)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RatePanel);
                }
            }
        }
        
        void OnCloseClick()
        {
            DG.Tweening.ShortcutExtensions.DOScale(m_CloseButton.transform, 0.88f, 0.1f).SetLoops(2, LoopType.Yoyo);
            TryClosePanel();
        }
        
        void TryClosePanel() {
            CloseSelfPanel();
        }

        void ADCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            CloseSelfPanel();
        }

        protected override void OnClose()
        {

        }
    }
}
