// Stand-ins for the services the Qarth framework wraps; none is rebuilt. Ads: the Reward0
// rewarded ad becomes ready once loaded, and a shown ad is watched and rewarded. Billing answers
// unpaid. The store page, analytics, float messages and the sign system only report or record.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class AdInterface
    {
        /// <summary>
        /// Seconds a load takes.
        /// </summary>
        public const float LoadSeconds = 2;

        public bool isAdReady { get; private set; }

        public Action<bool> On_AdStateUpdateEvent;

        internal void Load()
        {
            TMonoSingleton<Timer>.S.Post2Really(count => SetReady(true), LoadSeconds);
        }

        internal void SetReady(bool ready)
        {
            isAdReady = ready;
            if (On_AdStateUpdateEvent != null)
            {
                On_AdStateUpdateEvent(ready);
            }
        }
    }

    public class AdsMgr : TSingleton<AdsMgr>
    {
        readonly Dictionary<string, AdInterface> m_Ads = new Dictionary<string, AdInterface>();

        public void InitAllAdData()
        {
            GetAdInterface("Reward0").Load();
        }

        public AdInterface GetAdInterface(string key)
        {
            AdInterface ad;
            if (!m_Ads.TryGetValue(key, out ad))
            {
                ad = new AdInterface();
                m_Ads.Add(key, ad);
            }
            return ad;
        }
    }

    /// <summary>
    /// Shows the rewarded ad: when it is ready the player watches it and is rewarded, and the ad
    /// loads again; otherwise the callback hears that nothing was shown.
    /// </summary>
    public class AdDisplayer
    {
        string m_PlacementID;
        Action<bool, bool, string> m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public void Show(string rewardID)
        {
            AdInterface ad = TSingleton<AdsMgr>.S.GetAdInterface("Reward0");
            bool shown = ad.isAdReady;
            if (shown)
            {
                Log.i("Ad watched: " + m_PlacementID + " " + rewardID);
                ad.SetReady(false);
            }
            if (m_Callback != null)
            {
                m_Callback(shown, shown, rewardID);
            }
            if (shown)
            {
                ad.Load();
            }
        }
    }

    /// <summary>
    /// Billing is not rebuilt: this host has no store, so nothing is ever paid for and no purchase
    /// is reported from here.
    /// </summary>
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        public bool isInited { get; private set; }

        public void Init()
        {
            isInited = true;
        }

        public void InitPurchaseInfo()
        {
            Log.i("Purchase: no store on this host; every item stays unpaid");
        }
    }

    public class SocialMgr : TSingleton<SocialMgr>
    {
        public int ratePanelOpenCount { get; private set; }
        public int marketPageOpenCount { get; private set; }

        public void RecordOpenRatePanel()
        {
            ratePanelOpenCount++;
        }

        public void OpenMarketRatePage()
        {
            marketPageOpenCount++;
            Log.i("Store page opened for a rating");
        }
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public readonly List<string> events = new List<string>();

        public void CustomEvent(string eventID, string label)
        {
            events.Add(eventID + ":" + label);
        }
    }

    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Log.i("[FloatMessage] " + msg);
        }
    }

    public class SignSystem : TSingleton<SignSystem>
    {
        public void InitSignSystem()
        {
            Log.i("SignSystem: no sign-in service on this host");
        }
    }

    /// <summary>
    /// On a device this checks the Android package's name and signature. This host has no package
    /// to check, so there is nothing to compare and the check reports so; it holds no key.
    /// </summary>
    public class SecurityMgr : TSingleton<SecurityMgr>
    {
        public void DoSecurityChecker()
        {
            Log.i("SecurityMgr: no Android package on this host to check");
        }
    }
}
