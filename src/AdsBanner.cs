/*
 * Wraps one Reign banner ad in a GameObject that survives scene loads. Awake creates the
 * description object. InitAds fills it with per-platform settings and asks AdManager to create the
 * ad, so it must run after Awake. The two callbacks record failures in the public error flag and
 * reapply placement. Show is meant to be called repeatedly: it moves the banner between top and
 * bottom and counts its calls to force periodic re-placement and refresh. Hide hides the ad, and
 * DeleteAds disposes it together with the GameObject.
 */
using UnityEngine;
using Reign;

public class AdsBanner : MonoBehaviour {

	AdDesc desc;
	Ad ad;

	void Awake()
	{
		// Keeps the banner across scene changes, so one instance can outlive the scene that
		// created it.
		DontDestroyOnLoad(gameObject);
		desc = new AdDesc();
		// The integer form of Random.Range gives 0 to 99 as a suffix, so two banners can still end
		// up with the same name.
		gameObject.name = "AdsBanner" + Random.Range(0, 100);
	}

	/// <summary>
	/// Set by a failed creation or a failed load; nothing in this class sets it back to false.
	/// </summary>
	public bool error;
	bool showTopBanner;
	/// <summary>
	/// Counts calls to Show, not seconds.
	/// </summary>
	int refreshTime;

	public void Show(bool showOnTop)
	{
		// Until the ad exists, Show does nothing, not even storing showOnTop, so adCreatedCallback
		// then places the banner from whatever showTopBanner already held.
		if (ad != null)
		{
			if (showTopBanner != showOnTop)
			{
				showTopBanner = showOnTop;

				if (showTopBanner)
				{
					ad.SetGravity(AdGravity.TopCenter);
				}
				else
				{
					ad.SetGravity(AdGravity.BottomCenter);
				}
			}

			// Trace: the first call after a reset gives 1, so nothing is reapplied. From the
			// second call on, gravity is reapplied on every call. The 61st call also refreshes the
			// ad and restarts the count at 0.
			refreshTime++;
			// tous les 5 seconde, refresh pour le forcer a s'afficher
			if (refreshTime > 1)
			{
				if (showTopBanner)
				{
					ad.SetGravity(AdGravity.TopCenter);
				}
				else
				{
					ad.SetGravity(AdGravity.BottomCenter);
				}
			}

			// tous les 60 seconde, on change de pub si ya un remplissage vide
			if (refreshTime > 60)
			{
				ad.Refresh();
				refreshTime = 0;
			}
		}
	}

	public void Hide()
	{
		if (ad != null)
		{
			// Only the visibility flag changes; the ad object and refreshTime are kept.
			ad.Visible = false;
		}
	}

	float waitAndClose=6;

	public void DeleteAds()
	{
		if (ad != null)
		{
			// The ad is released through AdManager before the GameObject, and this component with
			// it, is destroyed. The object is destroyed even when no ad was ever created.
			AdManager.DisposeAd(ad);
		}
		Destroy(gameObject);
	}

	public void InitAds(string id)
	{
		desc.Testing = false;
		desc.Visible = true;
		desc.EventCallback = eventCallback;	

		desc.UseClassicGUI = false;
		desc.GUIOverrideEnabled = false;

		desc.UnityUI_SortIndex = 1000;

		desc.Editor_AdAPI = AdAPIs.EditorTestAd;
		desc.Editor_AdGravity = AdGravity.BottomCenter;
		desc.Editor_AdScale = 1.0f;
		desc.Editor_MillennialMediaAdvertising_APID = "";
		desc.Editor_MillennialMediaAdvertising_AdGravity = AdGravity.BottomCenter;
		desc.WinRT_AdAPI = AdAPIs.MicrosoftAdvertising;
		desc.WinRT_MicrosoftAdvertising_ApplicationID = "";
		desc.WinRT_MicrosoftAdvertising_UnitID = "";
		desc.WinRT_MicrosoftAdvertising_AdGravity = AdGravity.BottomCenter;
		desc.WinRT_MicrosoftAdvertising_AdSize = WinRT_MicrosoftAdvertising_AdSize.Rectangle;
		desc.WP8_AdAPI = AdAPIs.MicrosoftAdvertising;
		desc.WP8_MicrosoftAdvertising_ApplicationID = "YOUR_WP8_APPLICATION_ID";
		
		// Random.Range(0,2) returns 0 or 1, so each WP8 unit id is picked about half the time.
		if(Random.Range(0,2)==0)
		{
			desc.WP8_MicrosoftAdvertising_UnitID = "YOUR_WP8_UNIT_ID_1";
		}
		else
		{
			desc.WP8_MicrosoftAdvertising_UnitID = "YOUR_WP8_UNIT_ID_2";
		}
		
		desc.WP8_MicrosoftAdvertising_AdGravity = AdGravity.BottomCenter;
		desc.WP8_MicrosoftAdvertising_AdSize = WP8_MicrosoftAdvertising_AdSize.Node;
		desc.WP8_AdMob_AdSize = WP8_AdMob_AdSize.Banner;
		desc.BB10_AdAPI = AdAPIs.BlackBerryAdvertising;
		desc.BB10_BlackBerryAdvertising_ZoneID = "";
		desc.BB10_BlackBerryAdvertising_AdGravity = AdGravity.BottomCenter;
		desc.BB10_BlackBerryAdvertising_AdSize = BB10_BlackBerryAdvertising_AdSize.MediumRectange;
		desc.BB10_MillennialMediaAdvertising_APID = "";
		desc.BB10_MillennialMediaAdvertising_AdGravity = AdGravity.BottomCenter;
		desc.BB10_AdScale = 2.0f;
		desc.iOS_AdAPI = AdAPIs.AdMob;
		desc.iOS_iAd_AdGravity = AdGravity.BottomCenter;
		desc.iOS_AdMob_AdGravity = AdGravity.BottomCenter;

		// ScreenSize is evaluated up to twice. Above 8 it picks the widest formats, above 6 the
		// middle ones, otherwise plain banners. For example, a value of 7 gives IABBanner on iOS
		// and MediumRectangle for Android AdMob.
		if (AdsController.ScreenSize()>8)
		{
			desc.iOS_AdMob_UnitID = "YOUR_IOS_ADMOB_UNIT_ID";
			desc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.FullBanner;
			desc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.DynamicWide;
			desc.Android_AdMob_AdSize = Android_AdMob_AdSize.FullBanner;
		}
		else if (AdsController.ScreenSize()>6)
		{
			desc.iOS_AdMob_UnitID = "YOUR_IOS_ADMOB_UNIT_ID";
			desc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.IABBanner;
			desc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.DynamicMMA;
			desc.Android_AdMob_AdSize = Android_AdMob_AdSize.MediumRectangle;
		}
		else
		{
			desc.iOS_AdMob_UnitID = "YOUR_IOS_ADMOB_UNIT_ID";
			desc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.Banner;
			desc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.Horizontal;
			desc.Android_AdMob_AdSize = Android_AdMob_AdSize.Banner;
		}
		desc.Android_AdMob_AdGravity = AdGravity.BottomCenter;

		// The same id serves as both the AdMob unit id and the Amazon application key; the prefix
		// test below decides which API actually uses it.
		desc.Android_AdMob_UnitID = id;

		desc.Android_AmazonAds_ApplicationKey = id;
		desc.Android_AmazonAds_AdGravity = AdGravity.BottomCenter;
		desc.Android_AmazonAds_RefreshRate = 60;

		// A null id throws here. Any id without this prefix selects AmazonAds.
		if(id.StartsWith("ca-app-pub"))
		{
			// admob
			desc.Android_AdAPI = AdAPIs.AdMob;
		}
		else
		{
			// amazon
			desc.Android_AdAPI = AdAPIs.AmazonAds;
		}
		
		// The returned Ad is stored at once; whether creation succeeded is reported separately
		// through adCreatedCallback, which checks ad for null before using it.
		ad = AdManager.CreateAd(desc, adCreatedCallback);
	}
	
	/// <summary>
	/// Logs the result, flags a failure and reapplies the gravity from showTopBanner.
	/// </summary>
	private void adCreatedCallback(bool succeeded)
	{
		Debug.Log("AdsBanner adCreatedCallback:" + succeeded);
		if(!succeeded)
		{
			error = true;
		}
		if (ad != null)
		{
			if (showTopBanner)
			{
				ad.SetGravity(AdGravity.TopCenter);
			}
			else
			{
				ad.SetGravity(AdGravity.BottomCenter);
			}
		}
	}
	
	private void eventCallback(AdEvents adEvent, string eventMessage)
	{
		switch (adEvent)
		{
		// Only load failures are handled; every other event is ignored.
		case AdEvents.onFailedToLoad:
			error = true;
			Debug.Log("AdsBanner Error:" + eventMessage);
			break;
			
		default:
			break;
		}
	}
}
