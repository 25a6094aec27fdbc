/*
 * Main game panel. It fills the booster, mining and machine list views, each cell bound to a
 * PlayerInfo upgrade handler or gear. Update polls PlayerInfo every frame and rewrites gold,
 * destroy count, exp bar, level-up button and level only when they differ from cached values.
 * Screen taps outside the UI raise the shared gearWaveHeight value shown as a fill bar. Two Timer
 * chains run: a 0.5 s poll that opens the back panel after opening or resuming, and a
 * self-rescheduling offer of the bonus button when a reward ad is ready. Level-up drains the exp
 * bar before adding the level, with m_IsAnim pausing the exp refresh meanwhile.
 */
using UnityEngine;
using Qarth;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game 
{
    public class HomePanel : UpgradeButtonHolderPanel
    {
        [SerializeField] IUListView m_ListView;
        [SerializeField] USimpleListView m_BoosterListView;
        [SerializeField] USimpleListView m_OutputUpdateListView;
        [SerializeField] USimpleListView m_MachineListView;
        [SerializeField] USimpleListView m_MiningListView;
        [SerializeField] private Text m_GoldLabel;
        [SerializeField] private Text m_ShortGoldLabel;
        [SerializeField] private Text m_LevelLabel;
        [SerializeField] Text m_ExpCount;
        [SerializeField] Text m_TotalDestoryCount;
        [SerializeField] private Button m_BonusButton;
        [SerializeField] private Image m_BounsBg;
        [SerializeField] Image m_ExpImage;
        [SerializeField] Button m_LevelUpButton;
        [SerializeField] private Image m_LevelUpBg;
        [SerializeField] private Button m_DebugButton;
        [SerializeField] private Transform m_DoubleSpeedRoot;
        [SerializeField] private Image m_DoubleSpeedImage;
        List<TDUpgradeItem> m_OutputUpdateList;
        List<TDUpgradeItem> m_BoosterList;
        List<TDUpgradeItem> m_MiningList;

        /// <summary>
        /// Cached display values let Update skip unchanged labels. The -1 starts force a first
        /// write for any real non-negative value.
        /// </summary>
        private long m_DisplayGoldCount = -1;

        private string m_DisplayDestoryCount;

        private int m_DisplayLevel = -1;
        private int m_TimerID;
        private bool m_IsAnim;
        /// <summary>
        /// Timer ID of the pending DoShowBonus call. It is cancelled on reopen and on destroy so
        /// only one bonus chain runs.
        /// </summary>
        private int m_CancledID;
        protected override void OnUIInit()
        {
            // Group 0 of the upgrade table fills the booster list and group 1 fills the mining
            // list.
            m_BoosterList = TDUpgradeItemTable.GetUpGradeItemByGroup(0);
            m_MiningList = TDUpgradeItemTable.GetUpGradeItemByGroup(1);
            m_BoosterListView.SetCellRenderer(OnBoosterCellRenderer);
            m_MachineListView.SetCellRenderer(OnMachineCellRenderer);
            m_MiningListView.SetCellRenderer(OnMiningCellRenderer);
            m_BonusButton.onClick.AddListener(OnClickBonusButton);
            m_LevelUpButton.onClick.AddListener(OnClickLevelUpButton);
            if (m_DebugButton != null)
            {
                m_DebugButton.onClick.AddListener(() =>
                {
                    DataClassHandler<PlayerInfo>.data.AddGoldCount(1000000);
                    DataClassHandler<PlayerInfo>.data.AddLevel();
                    TMonoSingleton<DebugControl>.S.ChangeBg();
                });
            }
            m_LevelUpBg.sprite = FindSprite("ui-button-2");
            // A static EasyTouch event, so it must be removed in OnDestroy or the destroyed panel
            // would keep receiving touches.
            EasyTouch.On_TouchStart += OnTouchScreen;
        }

        private void OnTouchScreen(Gesture gesture)
        {
            if(gesture.IsOverUIElement())
            {
                return;
            }
            // Pulses the indicator up to 1.2 over 0.2 s, then snaps it back to 1.
            m_DoubleSpeedRoot.DOScale(1.2f, 0.2f).OnComplete(()=> m_DoubleSpeedRoot.localScale = Vector3.one);

            // 0.5 is a full bar, because the fill is value / 0.5. When the bar is empty, a tap can
            // raise the value twice: once here, and once below if it is still under 0.5.
            if(m_DoubleSpeedImage.fillAmount == 0)
            {
                TSingleton<SimulationValueControl>.S.gearWaveHeight.AddMultipleValue(0.1f);
            }
            if(TSingleton<SimulationValueControl>.S.gearWaveHeight.value < 0.5f)
             {   TSingleton<SimulationValueControl>.S.gearWaveHeight.AddMultipleValue(0.1f);}
        }

        /// <summary>
        /// Maps gearWaveHeight onto the bar, then resets a negative value to zero. The fill is
        /// computed before that reset.
        /// </summary>
        private void DOFillAmount(int v)
        {
            m_DoubleSpeedImage.fillAmount = TSingleton<SimulationValueControl>.S.gearWaveHeight.value / 0.5f;
            if(TSingleton<SimulationValueControl>.S.gearWaveHeight.value < 0)
            {
                TSingleton<SimulationValueControl>.S.gearWaveHeight.SetMultipleValue(0);
            }
        }

        private void OnClickLevelUpButton()
        {
            // m_IsAnim stops Update from rewriting the exp bar while it drains, and a second tap
            // from starting another drain. The level is added only after the drain ends.
            if (m_IsAnim) return;
            m_IsAnim = true;
            m_ExpImage.DOFillAmount(0, 0.5f).OnComplete(() =>
            {
                DataClassHandler<PlayerInfo>.data.AddLevel();
                // Update is paused during the drain, so the label is reset here to 0 over the new
                // level's need.
                m_ExpCount.text = "0/" + DataClassHandler<PlayerInfo>.data.GetUnlockNeedCount();
                m_IsAnim = false;
                // After a level-up, the bonus panel opens only when the "Reward0" ad is ready.
                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BonusPanel);
                }
            });
        }
        private void OnClickBonusButton()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BonusPanel);
            // The button hides as soon as it is used. The running fill tween will still call
            // OnAnimComplete, which hides it again and refills the background.
            m_BonusButton.gameObject.SetActive(false);
        }
        private void OnMiningCellRenderer(Transform root, int index)
        {
            root.GetComponent<UpgradeButton>().SetUpgradeHandler(this, DataClassHandler<PlayerInfo>.data.GetHandlerByKey(m_MiningList[index].key));
        }
        private void OnUpdateCellRenderer(Transform root, int index)
        {
            root.GetComponent<UpgradeButton>().SetUpgradeHandler(this, DataClassHandler<PlayerInfo>.data.GetHandlerByKey(m_OutputUpdateList[index].key));
        }
        private void OnMachineCellRenderer(Transform root, int index)
        {
            // The slot one past the last gear is the unlock cell. It gets null info, index -1 and
            // the isNull flag.
            if (index == DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count)
            {
                root.GetComponent<MachineButton>().SetMachineData(null, -1, this, true);
            }
            else
            {
                root.GetComponent<MachineButton>().SetMachineData(DataClassHandler<PlayerInfo>.data.GetGearInfoList()[index], index, this);
            }
        }
        private void OnBoosterCellRenderer(Transform root, int index)
        {
            root.GetComponent<UpgradeButton>().SetUpgradeHandler(this, DataClassHandler<PlayerInfo>.data.GetHandlerByKey(m_BoosterList[index].key));
        }
        private void OnGearCountUpdate(int key, params object[] param)
        {
            // Below 9 gears the list shows one extra unlock cell, so 3 gears give 4 cells while 9
            // gears give 9.
            if (DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count < 9)
            {
                m_MachineListView.SetDataCount(DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count + 1);
            }
            else
            {
                m_MachineListView.SetDataCount(DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count);
            }
        }

        /// <summary>
        /// Runs once per scheduling. It shows the button only if the reward ad is ready, and always
        /// posts itself again 30–60 later.
        /// </summary>
        private void DoShowBonus(int v)
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                m_BonusButton.gameObject.SetActive(true);
                ShowBounsAnim();
            }
            int randomTime = RandomHelper.Range(30, 60);
            m_CancledID = TMonoSingleton<Timer>.S.Post2Scale(DoShowBonus, randomTime, 1);
        }

        private void ShowBounsAnim()
        {
            // The offer lasts 5 s while the fill drains. If it is not tapped, the button hides and
            // the fill resets for the next offer.
            m_BounsBg.DOFillAmount(0, 5).OnComplete(OnAnimComplete);
        }

        private void OnAnimComplete()
        {
            m_BounsBg.fillAmount = 1;
            m_BonusButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Restarts the repeating 0.5 s offline-bonus poll, first cancelling a running one so
        /// resumes do not stack polls.
        /// </summary>
        private void DoCheck()
        {
            if (m_TimerID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
            }
            m_TimerID = TMonoSingleton<Timer>.S.Post2Scale(Check4ShowOfflineBouns, 0.5f, -1);
        }

        /// <summary>
        /// Opens the back panel once the reward ad is ready, or once v exceeds 10 without it.
        /// Either way the poll is cancelled and m_TimerID set to -1, so DoCheck will not cancel it
        /// again.
        /// </summary>
        private void Check4ShowOfflineBouns(int v)
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                m_TimerID = -1;
                BackPanel.TryOpenBackPanel();
            }
            else if (v > 10)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                m_TimerID = -1;
                BackPanel.TryOpenBackPanel();
            }

        }

        void OnApplicationPauseEvent(int key, params object[] param)
        {
            if (param == null || param.Length == 0)
            {
                return;
            }
            // param[0] is the pause flag. Pausing stores the leave time in seconds, and resuming
            // starts the offline-bonus poll.
            bool isPaused = (bool)param[0];

            if (isPaused)
            {
                DataClassHandler<PlayerInfo>.data.SetLeaveTimeTrick(Helper.GetCurrentTimeSecond());
            }
            else
            {
                DoCheck();
            }
        }

        protected override void OnOpen()
        {
            // Same cell-count rule as OnGearCountUpdate: one unlock cell while fewer than 9 gears
            // exist.
            if (DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count < 9)
            {
                m_MachineListView.SetDataCount(DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count + 1);
            }
            else
            {
                m_MachineListView.SetDataCount(DataClassHandler<PlayerInfo>.data.GetGearInfoList().Count);
            }
            m_BoosterListView.SetDataCount(m_BoosterList.Count);
            m_MiningListView.SetDataCount(m_MiningList.Count);

            // The gear-count event resizes the machine list when a gear is unlocked. The pause
            // event drives the offline check.
            this.RegisterEvent(EventID.OnGearCountUpdate, OnGearCountUpdate);
            this.RegisterEvent(EngineEventID.OnApplicationPauseChange, OnApplicationPauseEvent);

            DoCheck();
            // The first bonus offer comes 45–60 after opening. Later ones come every 30–60; an
            // earlier open's chain is cancelled.
            int randomTime = RandomHelper.Range(45, 60);
            TMonoSingleton<Timer>.S.Cancel(m_CancledID);
            m_CancledID = TMonoSingleton<Timer>.S.Post2Scale(DoShowBonus, randomTime, 1);
        }

        /// <summary>
        /// Removes the static touch handler and cancels the pending bonus offer.
        /// </summary>
        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= OnTouchScreen;
            TMonoSingleton<Timer>.S.Cancel(m_CancledID);
        }
        protected void OnCellRenderer(Transform root, int index)
        {
            root.GetComponent<UpgradeButton>().SetUpgradeHandler(this, DataClassHandler<PlayerInfo>.data.GetUpgradeInfoList()[index].GetHandler());
        }

        protected void Update()
        {
            var goldCount = DataClassHandler<PlayerInfo>.data.GetGoldCount();
            if (goldCount != m_DisplayGoldCount)
            {
                m_DisplayGoldCount = goldCount;
                // "{0:C0}" formats the gold as currency with no decimals, using the current
                // culture. The short label uses BigIntToShortHelper's abbreviated form.
                m_GoldLabel.text = string.Format("{0:C0}", DataClassHandler<PlayerInfo>.data.GetGoldCount());
                m_ShortGoldLabel.text = "$" + BigIntToShortHelper.BigToShortString(DataClassHandler<PlayerInfo>.data.GetGoldCount());
            }

            var destoryCount = DataClassHandler<PlayerInfo>.data.GetTotalDestoryCount();
            // The destroy count is a string, so the comparison is by value.
            if (destoryCount != m_DisplayDestoryCount)
            {
                m_DisplayDestoryCount = destoryCount;
                m_TotalDestoryCount.text = destoryCount;
            }

            // Everything below is skipped during the level-up drain, including the double-speed
            // bar, so the tween's fill is not overwritten.
            if (m_IsAnim) return;

            // GetCurrentExp is used as a 0–1 fraction for both the fill and the label. For
            // example, 0.25 with a need of 80 shows "20/80", since the product is truncated to
            // long.
            if (m_ExpImage.fillAmount != (float)DataClassHandler<PlayerInfo>.data.GetCurrentExp())
            {
                m_ExpCount.text = (long)(DataClassHandler<PlayerInfo>.data.GetCurrentExp() * DataClassHandler<PlayerInfo>.data.GetUnlockNeedCount()) + "/" + DataClassHandler<PlayerInfo>.data.GetUnlockNeedCount();
                m_ExpImage.fillAmount = (float)DataClassHandler<PlayerInfo>.data.GetCurrentExp();
            }

            // Exactly 1 means the bar is full. This shows and enables the level-up button once and
            // writes need/need.
            if (DataClassHandler<PlayerInfo>.data.GetCurrentExp() == 1)
            {
                if (!m_LevelUpBg.gameObject.activeInHierarchy)
                {
                    m_LevelUpBg.gameObject.SetActive(true);
                    m_LevelUpButton.enabled = true;
                    m_ExpCount.text = DataClassHandler<PlayerInfo>.data.GetUnlockNeedCount() + "/" + DataClassHandler<PlayerInfo>.data.GetUnlockNeedCount();
                }
            }
            else
            {
                if (m_LevelUpBg.gameObject.activeInHierarchy)
                {
                    m_LevelUpBg.gameObject.SetActive(false);
                    m_LevelUpButton.enabled = false;
                }
            }

            if (m_DisplayLevel != DataClassHandler<PlayerInfo>.data.GetLevel())
            {
                m_DisplayLevel = DataClassHandler<PlayerInfo>.data.GetLevel();
                m_LevelLabel.text = m_DisplayLevel.ToString();
            }
            m_DoubleSpeedImage.fillAmount = TSingleton<SimulationValueControl>.S.gearWaveHeight.value / 0.5f;
        }
    }
}
