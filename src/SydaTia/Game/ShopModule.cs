/*
 * Routes completed purchases to static service methods by name. Init subscribes to the
 * purchase-success event and then initializes PurchaseMgr. Each success delivers a TDPurchase
 * whose serviceKey is looked up by reflection on the type returned by shopServiceType, which is
 * this class. The matching method is then invoked with the purchase as its argument.
 */
using System;
using System.Reflection;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopModule : MonoBehaviour
    {
        private Type m_ShopServiceType;

        public Type shopServiceType
        {
            get
            {
                if (m_ShopServiceType == null)
                {
                    // Resolved lazily and cached; a null result makes ProcessPurchaseService
                    // ignore every purchase.
                    m_ShopServiceType = Type.GetType("SydaTia.Game.ShopModule");
                }
                return m_ShopServiceType;
            }
        }

        public void Init()
        {
			TSingleton<EventSystem>.S.Register(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);

			TMonoSingleton<PurchaseMgr>.S.Init();
			TMonoSingleton<PurchaseMgr>.S.InitPurchaseInfo();

        }

				protected void OnPurchaseSuccess (int key, params object[] args)
				{
			// A first argument that is not a TDPurchase becomes null and is dropped by the check
			// below.
			TDPurchase data = args [0] as TDPurchase;
			this.ProcessPurchaseService (data);
		}

				protected void ProcessPurchaseService (TDPurchase data)
				{
			if (data == null || string.IsNullOrEmpty (data.serviceKey)) {
				return;
			}
			Type type = this.shopServiceType;
			if (type == null) {
				return;
			}
			MethodInfo method = type.GetMethod (data.serviceKey);
			if (method == null) {
				Log.e ("Invalid Purchase Service Name:" + data.serviceKey);
				return;
			}
			try {
				// The null target means the named method must be static, like UnlockOneExtraGear;
				// any exception from the call is logged instead of thrown.
				method.Invoke(null, new object[] { data });
			} catch (Exception ex) {
				Log.e (ex);
			}
		}

				public static void UnlockOneExtraGear(TDPurchase data) {
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.GiftPanel);
		}
		#region tests
        public void RandomLevelUp()
        {
			UpgradeHandler handler = DataClassHandler<PlayerInfo>.data.GetInfoHelper().GetRandomHandler();
			handler.ProcessClickAction(true);
        }
        #endregion

    }
}
