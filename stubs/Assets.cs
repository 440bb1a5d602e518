// Stand-ins for the asset-store parts the game uses, which are not here: the car physics and AI
// (RCC), the radar HUD, the ConsoliAds ad and analytics service and the GSS in-app store. Each
// prints what would show. The store always answers unpaid.
using System;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float minEngineSoundPitch;
}

public class RCC_AICarController : MonoBehaviour { }

public class RadarSystem : MonoBehaviour { }

public static class ConsoliAds
{
	public static event Action onRewardedVideoAdCompletedEvent;
	internal static void RewardedVideoCompleted() => onRewardedVideoAdCompletedEvent?.Invoke();
}

// After removeAds ("RemoveAds" = 1 in PlayerPrefs) no banner or interstitial shows.
public static class ConsoliGSSUtills
{
	static bool AdsRemoved => PlayerPrefs.GetInt("RemoveAds") == 1;

	static void Show(string ad)
	{
		if (!AdsRemoved) Console.WriteLine("ad: " + ad);
	}

	public static void logScreen(string screen) => Console.WriteLine("analytics: " + screen);
	public static void showAd(int place) => Show("interstitial " + place);
	public static void showBanner() => Show("banner");
	public static void showExitAd() => Show("exit");
	public static void removeAds() => PlayerPrefs.SetInt("RemoveAds", 1);

	// The video is watched to the end; its completion comes in the next frame.
	public static void showRewardedVideo()
	{
		Console.WriteLine("ad: rewarded video");
		Engine.Later(ConsoliAds.RewardedVideoCompleted);
	}
}

public interface IGSSInAppPurchases
{
	void PurchaseSuccessful(string sku);
	void PurchaseFailed(string sku);
	void PurchaseCanceled(string sku);
}

public static class GSSInAppPurchases
{
	public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
	{
		Console.WriteLine("store: " + sku + " is not paid");
		listener.PurchaseFailed(sku);
	}
}
