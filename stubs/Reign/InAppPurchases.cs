// Stand-in for the Reign plug-in's in-app purchase API: no store is reachable here. Init keeps
// the product list and succeeds; every Buy is refused (empty receipt) unless a test has called
// AccepterProchainAchat() just before, Restore finds nothing and nothing was interrupted.
using System;

namespace Reign
{
	public enum InAppPurchaseTypes
	{
		NonConsumable
	}

	public enum InAppPurchaseAPIs
	{
		MicrosoftStore,
		BlackBerryWorld,
		AppleStore,
		GooglePlay
	}

	/// <summary>
	/// One product offered by the store. Only its id is used here: nothing is ever charged.
	/// </summary>
	public class InAppPurchaseID
	{
		internal readonly string ID;

		public InAppPurchaseID(string id, decimal price, string currency, InAppPurchaseTypes type)
		{
			ID = id;
		}
	}

	/// <summary>
	/// Store settings, per platform. Only Editor_InAppIDs is read here.
	/// </summary>
	public class InAppPurchaseDesc
	{
		public bool Testing;
		public bool ClearNativeCache;
		public InAppPurchaseID[] Editor_InAppIDs;

		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI;
		public InAppPurchaseID[] WinRT_MicrosoftStore_InAppIDs;

		public InAppPurchaseAPIs WP8_InAppPurchaseAPI;
		public InAppPurchaseID[] WP8_MicrosoftStore_InAppIDs;

		public InAppPurchaseAPIs BB10_InAppPurchaseAPI;
		public InAppPurchaseID[] BB10_BlackBerryWorld_InAppIDs;

		public InAppPurchaseAPIs iOS_InAppPurchaseAPI;
		public InAppPurchaseID[] iOS_AppleStore_InAppIDs;
		public string iOS_AppleStore_SharedSecretKey;

		public InAppPurchaseAPIs Android_InAppPurchaseAPI;
		public InAppPurchaseID[] Android_GooglePlay_InAppIDs;
		public string Android_GooglePlay_Base64Key;

		public InAppPurchaseID[] Android_Amazon_InAppIDs;

		public InAppPurchaseID[] Android_Samsung_InAppIDs;
		public string Android_Samsung_ItemGroupID;
	}

	/// <summary>
	/// The store as the game sees it. All answers are given before the call returns.
	/// </summary>
	public class InAppPurchaseAPI
	{
		const string TestReceipt = "recu-test";

		InAppPurchaseDesc desc;
		bool acceptNextBuy;

		internal InAppPurchaseAPI()
		{
		}

		internal void SetDesc(InAppPurchaseDesc desc)
		{
			this.desc = desc;
		}

		/// <summary>
		/// For tests only: the next Buy succeeds, with a receipt, if its id is a product given to
		/// Init. That Buy uses up the permission whatever its id.
		/// </summary>
		public void AccepterProchainAchat()
		{
			acceptNextBuy = true;
		}

		/// <summary>
		/// The store refuses: callback gets (inAppID, "", false), unless AccepterProchainAchat
		/// was called.
		/// </summary>
		public void Buy(string inAppID, Action<string, string, bool> purchasedCallback)
		{
			bool accepted = acceptNextBuy && GetAppIndexForAppID(inAppID) != -1;
			acceptNextBuy = false;
			if (purchasedCallback == null) return;
			if (accepted) purchasedCallback(inAppID, TestReceipt, true);
			else purchasedCallback(inAppID, string.Empty, false);
		}

		/// <summary>
		/// Nothing was bought before, so nothing is restored and the callback is not called.
		/// </summary>
		public void Restore(Action<string, bool> restoredCallback)
		{
		}

		/// <summary>
		/// No purchase was interrupted, so the callback is not called.
		/// </summary>
		public void AwardInterruptedPurchases(Action<string, bool> awardedCallback)
		{
		}

		/// <summary>
		/// Index of appID in the Editor_InAppIDs given to Init, or -1.
		/// </summary>
		public int GetAppIndexForAppID(string appID)
		{
			if (desc == null || desc.Editor_InAppIDs == null) return -1;
			for (int i = 0; i < desc.Editor_InAppIDs.Length; i++)
			{
				InAppPurchaseID item = desc.Editor_InAppIDs[i];
				if (item != null && item.ID == appID) return i;
			}
			return -1;
		}
	}

	public static class InAppPurchaseManager
	{
		// One store object for the whole run, so a test's AccepterProchainAchat survives Init.
		static readonly InAppPurchaseAPI mainAPI = new InAppPurchaseAPI();

		public static InAppPurchaseAPI MainInAppAPI
		{
			get { return mainAPI; }
		}

		/// <summary>
		/// Keeps desc for the product look-ups; createdCallback gets true (false for no desc)
		/// before this returns.
		/// </summary>
		public static void Init(InAppPurchaseDesc desc, Action<bool> createdCallback)
		{
			mainAPI.SetDesc(desc);
			if (createdCallback != null) createdCallback(desc != null);
		}
	}
}
