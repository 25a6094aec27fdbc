/*
 * Shows the gold earned while the player was away and lets them claim it once, or claim a bigger
 * amount after watching a reward ad. TryOpenBackPanel measures the offline seconds and opens the
 * panel with that number. OnPanelOpen multiplies it by the StarPrice upgrade value, starts a
 * 40-tick count-up on the label and sets up the ad button. Both claim paths add gold and close the
 * panel. Closing cancels the count-up timer. Update keeps the ad toggle and double button in step
 * with ad readiness every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class BackPanel : AbstractPanel
    {
        [SerializeField] private Button m_NomalGet;
        [SerializeField] private Button m_DoubleGet;
        [SerializeField] private Text m_GetCountLabel;
        [SerializeField] private Toggle m_IsAdReady;
        [SerializeField] private Image m_StateImage;
        [SerializeField] private Text m_MoreCountLabel;
        [SerializeField] private Text m_ButtonCountLabel;

        /// <summary>
        /// Gold owed for the offline time. It is set in OnPanelOpen and read by the label animation
        /// and both claim paths.
        /// </summary>
        private long m_BackGetcount;
        private IntUpgradeHandler m_PriceHandler;
        /// <summary>
        /// Id returned by the Timer for the label count-up, kept so OnClose can cancel the ticks
        /// after the panel is gone.
        /// </summary>
        private int m_CancledID;

        protected override void OnUIInit()
        {
            m_NomalGet.onClick.AddListener(OnNormalGetClick);
            m_DoubleGet.onClick.AddListener(OnDoubleGetClick);
        }

        protected override void OnOpen()
        {
            
        }

        protected override void OnClose()
        {
            if (-1 != m_CancledID)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CancledID);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // The offline seconds must arrive as args[0], so an open with no arguments closes the
            // panel at once.
            if (args == null || args.Length == 0)
            {
                CloseSelfPanel();
                return;
            }

            // This is an unboxing cast, so the argument must be a boxed long; an int would throw
            // here.
            long time = (long) args[0];
            m_PriceHandler = DataClassHandler<PlayerInfo>.data.GetHandlerByKey(UpgradeKey.StarPrice) as IntUpgradeHandler;
            m_BackGetcount = CalculateEarnGold(time);
            ShowGoldLabelAnim();
            UpdateUI();
        }

        void ShowGoldLabelAnim()
        {
            // Forty ticks spaced 0.0125 apart drive RunLabel with v = 1..40.
            m_CancledID = TMonoSingleton<Timer>.S.Post2Scale(RunLabel, 0.0125f, 40);
        }

        /// <summary>
        /// Tick v shows 2.5% per tick, so tick 40 reaches the full amount; e.g. 4000 shows 100 at
        /// v=1.
        /// </summary>
        private void RunLabel(int v)
        {
            m_GetCountLabel.text = "$" + BigIntHelper.Convert2CurrencyFormat(((long)(m_BackGetcount * (0.025f * v))).ToString(), 3);
        }

        void UpdateUI()
        {
            // This is checked once when the panel opens: it picks the background sprite, shows or
            // hides the double button and fills the "More" label. Update then re-checks readiness
            // every frame.
            bool isAdReady = TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady;
            if (isAdReady)
            {
                m_StateImage.sprite = FindSprite("ui-button-1");
                m_DoubleGet.gameObject.SetActive(true);
                m_MoreCountLabel.text = "More $ " + ((BigInteger)m_BackGetcount).BigToShortString();
            }
            else
            {
                m_StateImage.sprite = FindSprite("ui-button-2");
                m_DoubleGet.gameObject.SetActive(false);
            }
        }

        public static void TryOpenBackPanel()
        {
            long offlineTime = Helper.GetCurrentTimeSecond() - DataClassHandler<PlayerInfo>.data.GetLeaveTimeTrick();
            // An absence of 60 seconds or less shows no panel; 61 seconds opens it.
            if (60 >= offlineTime)
            {
                return;
            }

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BackPanel, offlineTime);
        }

        void OnDoubleGetClick()
        {
            // Scales the button to 0.88 over 0.1 s and back (two yoyo loops) as press feedback.
            DG.Tweening.ShortcutExtensions.DOScale(m_DoubleGet.transform, 0.88f, 0.1f).SetLoops(2, LoopType.Yoyo);
            AdDisplayer.Builder()
                .SetPlacementID("BounsReward")
                .SetOnAdShowResultCallback(OnShowCallBack)
                .Show("OfflineEarn");
        }

        private long CalculateEarnGold(long time)
        {
            // For example, an effect value of 5 and 120 offline seconds gives 600 gold.
            return m_PriceHandler.effectValue * time;
        }

        void OnShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // If the ad fails or gives no reward, nothing is granted and the panel stays open, so
            // the player can still take the normal amount.
            if (isShowSuccess && isRewardSuccess)
            {
                int count = RandomHelper.Range(2, 4);
                TSingleton<FloatMessage>.S.ShowMsg("+" + (m_BackGetcount * count).ToString());
                DataClassHandler<PlayerInfo>.data.AddGoldCount(m_BackGetcount * count);
                CloseSelfPanel();
                DataClassHandler<PlayerInfo>.data.AddAdCount();
                // The rate panel opens only while the grade state is false and the ad count
                // divided by 5 (integer division) equals 3. That means ad counts 15 to 19; for
                // example, 17/5 = 3.
                if (false == DataClassHandler<PlayerInfo>.data.GetGradeState() && 3 == DataClassHandler<PlayerInfo>.data.GetAdCount()/5)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RatePanel);
                }
            }
        }

        void OnNormalGetClick()
        {
            DG.Tweening.ShortcutExtensions.DOScale(m_NomalGet.transform, 0.88f, 0.1f).SetLoops(2, LoopType.Yoyo);
            DataClassHandler<PlayerInfo>.data.AddGoldCount(m_BackGetcount);
            TSingleton<FloatMessage>.S.ShowMsg("+" + (m_BackGetcount).ToString());
            CloseSelfPanel();
        }

        void OnBackShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            CloseSelfPanel();
        }

        private void Update()
        {
            // Polled every frame, so the double button turns interactive or not as soon as an ad
            // loads or is used up.
            bool enable = TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady;
            m_IsAdReady.isOn = enable;
            m_DoubleGet.enabled = enable;
        }
    }
}
