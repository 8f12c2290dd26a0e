// Stand-in for the Reign plug-in's interstitial ad API: no ad network is reachable here, so an
// interstitial is created but never caches. Cache() reports InterstitialAdEvents.Error through the
// desc's EventCallback, and Show() has nothing to show.
using System;

namespace Reign
{
	public enum InterstitialAdAPIs
	{
		AdDuplex,
		AdMob,
		Amazon
	}

	public enum InterstitialAdEvents
	{
		Cached,
		Error,
		Shown,
		Hidden,
		Caching
	}

	/// <summary>
	/// Settings of one interstitial ad, per platform.
	/// </summary>
	public class InterstitialAdDesc
	{
		public bool Testing;
		public Action<InterstitialAdEvents, string> EventCallback;
		public bool UseClassicGUI;
		public bool GUIOverrideEnabled;
		public int UnityUI_SortIndex;

		public InterstitialAdAPIs WinRT_AdAPI;

		public InterstitialAdAPIs WP8_AdAPI;
		public string WP8_AdMob_UnitID;
		public string WP8_AdDuplex_ApplicationKey;
		public string WP8_AdDuplex_UnitID;

		public InterstitialAdAPIs iOS_AdAPI;
		public string iOS_AdMob_UnitID;

		public InterstitialAdAPIs Android_AdAPI;
		public string Android_AdMob_UnitID;
		public string Android_Amazon_ApplicationKey;
	}

	public class InterstitialAd
	{
		readonly InterstitialAdDesc desc;

		internal InterstitialAd(InterstitialAdDesc desc)
		{
			this.desc = desc;
		}

		/// <summary>
		/// Nothing is ever cached, so there is nothing to show and no event.
		/// </summary>
		public void Show()
		{
		}

		/// <summary>
		/// The request fails at once: Error goes to desc.EventCallback before this returns.
		/// </summary>
		public void Cache()
		{
			if (desc.EventCallback == null) return;
			desc.EventCallback(InterstitialAdEvents.Error, "no ad network reachable for " + Describe());
		}

		// Names the unit the request was for, from the Android settings.
		string Describe()
		{
			if (desc.Android_AdAPI == InterstitialAdAPIs.Amazon)
				return "Amazon key " + desc.Android_Amazon_ApplicationKey;
			return desc.Android_AdAPI + " unit " + desc.Android_AdMob_UnitID;
		}
	}

	public static class InterstitialAdManager
	{
		/// <summary>
		/// Creates the interstitial; createdCallback gets true before this returns.
		/// </summary>
		public static InterstitialAd CreateAd(InterstitialAdDesc desc, Action<bool> createdCallback)
		{
			if (desc == null) throw new ArgumentNullException("desc");
			InterstitialAd ad = new InterstitialAd(desc);
			if (createdCallback != null) createdCallback(true);
			return ad;
		}
	}
}
