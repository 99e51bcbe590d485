// Stand-in for the publisher SDK's ads, billing and analytics (TabTale.Publishing, TabTale.Analytics, billing types):
// nothing is there, so no ad is ever ready, a purchase fails unpaid, a restore restores nothing, events are only logged.
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale.Publishing
{
	public enum ApplicationLocation
	{
		SceneTransitions,
		Interstitial,
		MoreApps
	}

	public class LocationResult
	{
		public ApplicationLocation location;
	}

	public class LocationClosedSignal : Signal<LocationResult>
	{
	}

	public class RequestAppShelfSignal : Signal
	{
	}

	public interface ILocationManager
	{
		bool IsReady(ApplicationLocation location);
		void Show(ApplicationLocation location);
	}

	public class LocationManager : ILocationManager
	{
		[Inject]
		public LocationClosedSignal closedSignal { get; set; }

		public bool IsReady(ApplicationLocation location)
		{
			return false;
		}

		public void Show(ApplicationLocation location)
		{
			Debug.Log("Location " + location + ": no ad");
			closedSignal.Dispatch(new LocationResult { location = location });
		}
	}

	public interface IRewardedAds
	{
		bool IsAdReady();
	}

	public class RewardedAds : IRewardedAds
	{
		public bool IsAdReady()
		{
			return false;
		}
	}
}

namespace TabTale.Analytics
{
	public class AnalyticsService
	{
		public void LogEvent(string name, Dictionary<string, object> parameters, bool timed)
		{
			Keep((timed ? "start " : "") + name, parameters);
		}

		public void EndLogEvent(string name, Dictionary<string, object> parameters)
		{
			Keep("end " + name, parameters);
		}

		void Keep(string name, Dictionary<string, object> parameters)
		{
			var parts = new List<string>();
			foreach (var p in parameters)
			{
				parts.Add(p.Key + "=" + p.Value);
			}

			string line = "Analytics: " + name + " {" + string.Join(", ", parts) + "}";
			Debug.Log(line);
		}
	}
}

namespace TabTale.Published
{
}

namespace TabTale.Plugins.Ads
{
}

namespace TabTale.CommonPlugins
{
}

namespace TabTale.Coppa
{
}

namespace TabTale
{
	public class RewardedAdReadySignal : Signal<bool>
	{
	}

	public class RewardedAdResultSignal : Signal<bool, GameElementData>
	{
	}

	public class RequestRewardedAdsSignal : Signal<GameElementData>
	{
	}

	public class RequestRestoreSignal : Signal
	{
	}

	public class PurchasesRestoredSignal : Signal<bool>
	{
	}

	public enum PurchaseIAPResultCode
	{
		PURCHASE_SUCCESS
	}

	public enum BillerErrors
	{
		TABTALE_BILLING_NONE
	}

	public static class PurchaseResultType
	{
		public const PurchaseIAPResultCode Succeed = PurchaseIAPResultCode.PURCHASE_SUCCESS;
	}

	public class InAppPurchasableItem
	{
		public string id;
	}

	public interface IBillingService
	{
		bool IsPurchased(string iapId);
		bool RestorePurchases();
	}

	public class BillingService : IBillingService
	{
		public bool IsPurchased(string iapId)
		{
			return false;
		}

		public bool RestorePurchases()
		{
			Debug.Log("Billing: no store, nothing restored");
			return false;
		}
	}
}
