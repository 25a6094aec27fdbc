/*
 * One row of the skin list, bound to a gear and a skin table entry. Each frame, Update redraws the
 * buy, equip or lock state and the ad-unlock progress. A skin becomes owned by paying its gold
 * price or, for ad-unlock skins, once the player's shared ad count reaches the skin's unlock
 * count. The click handlers change player data only; the next Update poll shows the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class SkinItem : IUListItemView
    {
        [SerializeField] private Button m_ActionButton;
        [SerializeField] private Button m_RewardVideoButton;
        [SerializeField] private Text m_ShowLabel;
        [SerializeField] private Text m_NameLabel;
        [SerializeField] private Text m_ADProcessLabel;
        [SerializeField] private Image m_IconImage;
        [SerializeField] private Image m_ButtonStateImage;
        [SerializeField] private Image m_ADButtonStateImage;
        private GearInfo m_Info;
        private TDSkin m_Skin;
        private UpgradeButtonHolderPanel m_Panel;
        
        void Awake()
        {
            m_ActionButton.onClick.AddListener(OnClickActionButton);
            m_RewardVideoButton.onClick.AddListener(OnClickAdButton);
        }

        public void SetData(GearInfo info, TDSkin skin, UpgradeButtonHolderPanel panel) {
            m_Info = info;
            m_Skin = skin;
            m_Panel = panel;
            m_NameLabel.text = string.Empty;
            UpdateUI(0);
            UpdateADButtonState();
        }

        /// <summary>
        /// The checks below run in order, and a later match overwrites an earlier one. For a skin
        /// with neither ad-only nor purchasable status, the equipped or owned state decides the
        /// button.
        /// </summary>
        void UpdateUI(int v, params object[] param) {
            // Update calls this before SetData has run, so nothing is drawn until a panel is
            // bound.
            if (null == m_Panel) {
                return;
            }
            m_IconImage.sprite = m_Panel.FindSprite(m_Skin.icon);
            if(m_Info.GetBodyID() == m_Skin.iD)
            {
                m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-3");
                m_ShowLabel.text = "Using";
                m_ActionButton.interactable = false;
            }
            if (DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD) && m_Info.GetBodyID() != m_Skin.iD)
            {
                m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-2");
                m_ShowLabel.text = "Use";
                m_ActionButton.interactable = true;
            }
            if (!m_Skin.isOnlyADUnlock)
            {
                // The price is stored as a string and parsed on every check. A skin that is not
                // owned shows its short-form price, enabled only when the player has at least that
                // much gold.
                if (!DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD) && (DataClassHandler<PlayerInfo>.data.GetGoldCount() >= long.Parse(m_Skin.price)))
                {
                    m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-2");
                    m_ShowLabel.text = BigIntToShortHelper.BigToShortString((BigInteger)long.Parse(m_Skin.price));
                    m_ActionButton.interactable = true;
                }
                else if (!DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD) && (DataClassHandler<PlayerInfo>.data.GetGoldCount() < long.Parse(m_Skin.price)))
                {
                    m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-1");
                    m_ShowLabel.text = BigIntToShortHelper.BigToShortString((BigInteger)long.Parse(m_Skin.price));
                    m_ActionButton.interactable = false;
                }
            }
            else
            {
                // Ad-only skins that are not owned show "Locked" with the buy button disabled.
                if (!DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD))
                {
                    m_ButtonStateImage.sprite = m_Panel.FindSprite("ui-button-1");
                    m_ShowLabel.text = "Locked";
                    m_ActionButton.interactable = false;
                }
            }
        }

        void UpdateADButtonState() {
            if(null == m_Skin)
            {
                return;
            }

            if(m_Skin.isADUnlock) 
            {
                if (!m_RewardVideoButton.gameObject.activeInHierarchy)
                {
                    m_RewardVideoButton.gameObject.SetActive(true);
                }
                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    m_ADButtonStateImage.sprite = m_Panel.FindSprite("ui-button-5");
                }
                else
                {
                    m_ADButtonStateImage.sprite = m_Panel.FindSprite("ui-button-1");
                }
                // Progress uses the player-wide ad count, which the offline and bonus panels also
                // increase. A count of 3 with an unlock count of 5 shows "3/5".
                m_ADProcessLabel.text = DataClassHandler<PlayerInfo>.data.GetAdCount() + "/" + m_Skin.unlockCount;
                // Unlocking happens here, during the per-frame poll, once the count reaches the
                // unlock count. It does not happen in the ad callback.
                if (!DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD) && m_Skin.unlockCount <= DataClassHandler<PlayerInfo>.data.GetAdCount()) {
                    DataClassHandler<PlayerInfo>.data.UnlockNewBody(m_Skin.iD);
                }
            }
            else if (m_RewardVideoButton.gameObject.activeInHierarchy)
            {
                m_RewardVideoButton.gameObject.SetActive(false);
            }
        }

        void OnClickActionButton() {
            if (m_Info.GetBodyID() == m_Skin.iD) {
                return;
            }
            
            // Owned skins are equipped on this gear and logged. An unowned skin is bought when the
            // player has enough gold, but buying does not equip it; the next click does.
            if (DataClassHandler<PlayerInfo>.data.GetBobyState(m_Skin.iD))
            {
                m_Info.SetBodyID(m_Skin.iD);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UseSkinID", m_Skin.iD.ToString());
            }
            else if(DataClassHandler<PlayerInfo>.data.GetGoldCount() >= long.Parse(m_Skin.price))
            {
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-long.Parse(m_Skin.price));
                DataClassHandler<PlayerInfo>.data.UnlockNewBody(m_Skin.iD);
            }
        }

        void OnClickAdButton() {
            if (false == TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady) {
                return;
            }
            AdDisplayer.Builder()
                .SetPlacementID("ShopReward")
                .SetOnAdShowResultCallback(OnAdShowResult)
                .Show(m_Skin.iD.ToString());
        }

        void OnAdShowResult(bool isShowSuccess, bool isRewardSuccess, string rewardID) {
            if (isShowSuccess && isRewardSuccess) {
                // Only the ad count is raised here. UpdateADButtonState unlocks the skin on a
                // later frame.
                DataClassHandler<PlayerInfo>.data.AddAdCount();
            }
        }

        void Update()
        {
            // Redrawn every frame so the rows follow gold, ownership and ad readiness without
            // events.
            UpdateUI(0);
            UpdateADButtonState();
        }
    }
}
