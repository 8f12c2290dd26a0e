// Stand-in for the Reign plug-in's banner ad API: no ad network is reachable here, so an ad is
// created but never loads. Right after creation, and on each Refresh, the ad reports
// AdEvents.onFailedToLoad through its desc's EventCallback, which lets the game rotate its units.
using System;

namespace Reign
{
	public enum AdGravity
	{
		TopCenter,
		BottomCenter
	}

	public enum AdAPIs
	{
		EditorTestAd,
		MicrosoftAdvertising,
		BlackBerryAdvertising,
		AdMob,
		AmazonAds
	}

	public enum AdEvents
	{
		onFailedToLoad
	}

	public enum WinRT_MicrosoftAdvertising_AdSize
	{
		Rectangle
	}

	public enum WP8_MicrosoftAdvertising_AdSize
	{
		Node
	}

	public enum WP8_AdMob_AdSize
	{
		Banner
	}

	public enum BB10_BlackBerryAdvertising_AdSize
	{
		MediumRectange
	}

	public enum iOS_AdMob_AdSize
	{
		Banner,
		IABBanner,
		FullBanner
	}

	public enum Android_AmazonAds_AdSize
	{
		Horizontal,
		DynamicMMA,
		DynamicWide
	}

	public enum Android_AdMob_AdSize
	{
		Banner,
		MediumRectangle,
		FullBanner
	}

	/// <summary>
	/// Settings of one banner ad, per platform.
	/// </summary>
	public class AdDesc
	{
		public bool Testing;
		public bool Visible;
		public Action<AdEvents, string> EventCallback;
		public bool UseClassicGUI;
		public bool GUIOverrideEnabled;
		public int UnityUI_SortIndex;

		public AdAPIs Editor_AdAPI;
		public AdGravity Editor_AdGravity;
		public float Editor_AdScale;
		public string Editor_MillennialMediaAdvertising_APID;
		public AdGravity Editor_MillennialMediaAdvertising_AdGravity;

		public AdAPIs WinRT_AdAPI;
		public string WinRT_MicrosoftAdvertising_ApplicationID;
		public string WinRT_MicrosoftAdvertising_UnitID;
		public AdGravity WinRT_MicrosoftAdvertising_AdGravity;
		public WinRT_MicrosoftAdvertising_AdSize WinRT_MicrosoftAdvertising_AdSize;

		public AdAPIs WP8_AdAPI;
		public string WP8_MicrosoftAdvertising_ApplicationID;
		public string WP8_MicrosoftAdvertising_UnitID;
		public AdGravity WP8_MicrosoftAdvertising_AdGravity;
		public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
		public WP8_AdMob_AdSize WP8_AdMob_AdSize;

		public AdAPIs BB10_AdAPI;
		public string BB10_BlackBerryAdvertising_ZoneID;
		public AdGravity BB10_BlackBerryAdvertising_AdGravity;
		public BB10_BlackBerryAdvertising_AdSize BB10_BlackBerryAdvertising_AdSize;
		public string BB10_MillennialMediaAdvertising_APID;
		public AdGravity BB10_MillennialMediaAdvertising_AdGravity;
		public float BB10_AdScale;

		public AdAPIs iOS_AdAPI;
		public AdGravity iOS_iAd_AdGravity;
		public AdGravity iOS_AdMob_AdGravity;
		public string iOS_AdMob_UnitID;
		public iOS_AdMob_AdSize iOS_AdMob_AdSize;

		public AdAPIs Android_AdAPI;
		public string Android_AdMob_UnitID;
		public AdGravity Android_AdMob_AdGravity;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
		public string Android_AmazonAds_ApplicationKey;
		public AdGravity Android_AmazonAds_AdGravity;
		public Android_AmazonAds_AdSize Android_AmazonAds_AdSize;
		public int Android_AmazonAds_RefreshRate;
	}

	/// <summary>
	/// One banner. It keeps its place and visibility, but never gets anything to show.
	/// </summary>
	public class Ad
	{
		readonly AdDesc desc;
		AdGravity gravity;
		bool disposed;

		internal Ad(AdDesc desc)
		{
			this.desc = desc;
			gravity = desc.Android_AdMob_AdGravity;
			Visible = desc.Visible;
		}

		public bool Visible { get; set; }

		public void SetGravity(AdGravity gravity)
		{
			this.gravity = gravity;
		}

		/// <summary>
		/// Asks for a new ad, which fails at once: there is no network.
		/// </summary>
		public void Refresh()
		{
			if (disposed) return;
			ReportLoadFailure();
		}

		internal void ReportLoadFailure()
		{
			if (desc.EventCallback == null) return;
			desc.EventCallback(AdEvents.onFailedToLoad, "no ad network reachable for " + Describe() + " (" + gravity + ")");
		}

		internal void Dispose()
		{
			disposed = true;
			Visible = false;
		}

		// Names the unit the request was for, from the Android settings (the platform the ids
		// are chosen for).
		string Describe()
		{
			if (desc.Android_AdAPI == AdAPIs.AmazonAds)
				return "AmazonAds key " + desc.Android_AmazonAds_ApplicationKey;
			return desc.Android_AdAPI + " unit " + desc.Android_AdMob_UnitID;
		}
	}

	public static class AdManager
	{
		/// <summary>
		/// Creates the ad: createdCallback gets true, then the first load fails through
		/// desc.EventCallback. Both calls happen before this returns.
		/// </summary>
		public static Ad CreateAd(AdDesc desc, Action<bool> createdCallback)
		{
			if (desc == null) throw new ArgumentNullException("desc");
			Ad ad = new Ad(desc);
			if (createdCallback != null) createdCallback(true);
			ad.ReportLoadFailure();
			return ad;
		}

		public static void DisposeAd(Ad ad)
		{
			if (ad != null) ad.Dispose();
		}
	}
}
