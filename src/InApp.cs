using System;
using UnityEngine;
using UnityEngine.UI;
using Reign;

/// <summary>
/// Sets up the store once per process and restores the ad-free purchase. Results are appended to
/// StatusText when it is assigned.
/// </summary>
public class InApp : MonoBehaviour
{
	public Text StatusText;
	/// <summary>
	/// Static, so a later InApp instance in another scene does not run Init again. Only the first
	/// Start gets past the check.
	/// </summary>
	static bool created = false;

	private string item1 = "net.beltevel.removeads";
	private string item2 = "net.beltevel.10000or";
	
	/// <summary>
	/// Static and reset only in the first Start, so the automatic restore runs at most once per
	/// process, even across scene loads.
	/// </summary>
	public static bool checkAlreadyBuy;

	#region MonoBehaviour Functions
	
	// Use this for initialization
	void Start()
	{
		if(created == true) return;
		created = true;
		checkAlreadyBuy = false;

		// create a list of in app product ids;
		InAppPurchaseID[] allInAppIDs = new InAppPurchaseID[] {
			new InAppPurchaseID(item1, (decimal)0.99, "$", InAppPurchaseTypes.NonConsumable)
		};

		// Note: when invoking events between platforms (i.e Reign.InAppPurchaseManager.MainInAppAPI.MethodName), 
		//       it's a best practice to wait until the initialization callback was invoked 
		//       (make sure to place all events calls in the callback)
		//       and avoid calling any of the API requests before initialization because it will return inErrors.

		// fill description object for all platforms;
		InAppPurchaseDesc makeDesc = new InAppPurchaseDesc
		{
			Testing = false,
			ClearNativeCache = false,
			Editor_InAppIDs = allInAppIDs,

			WinRT_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore,
			WinRT_MicrosoftStore_InAppIDs = allInAppIDs,

			WP8_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore,
			WP8_MicrosoftStore_InAppIDs = allInAppIDs,

			BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BlackBerryWorld,
			BB10_BlackBerryWorld_InAppIDs = allInAppIDs,

			iOS_InAppPurchaseAPI = InAppPurchaseAPIs.AppleStore,
			iOS_AppleStore_InAppIDs = allInAppIDs,
			// take care, use the shared secret key that belong to the same apple account in iTunes Connect where the subscription were created.
			iOS_AppleStore_SharedSecretKey = string.Empty,

			Android_InAppPurchaseAPI = InAppPurchaseAPIs.GooglePlay,
			Android_GooglePlay_InAppIDs = allInAppIDs,
			Android_GooglePlay_Base64Key = "YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY",

			Android_Amazon_InAppIDs = allInAppIDs,

			Android_Samsung_InAppIDs = allInAppIDs,
			Android_Samsung_ItemGroupID = string.Empty
		};

		// initialize IAP
		InAppPurchaseManager.Init(makeDesc, createdCallback);
	}
	#endregion
	
	// use this button to send a purchase request
	public void buyDurableClicked()
	{
		if (StatusText != null)
			StatusText.text = string.Empty;

		// send request to buy the item (the product id, you will use to buy, must be the same as defined in the previous initialize call (innappids)) along with the event method handler
		InAppPurchaseManager.MainInAppAPI.Buy(item1, buyAppCallback);
	}

	// use this button to send a purchase request
	public void buyConsumableClicked()
	{
		if (StatusText != null)
			StatusText.text = string.Empty;

		// send request to buy the item (the product id, you will use to buy, must be the same as defined in the previous initialize call (innappids)) along with the event method handler
		InAppPurchaseManager.MainInAppAPI.Buy(item2, buyAppCallback);
	}
	
	public void Update()
	{
		// Once StoredData.buyApp is set there is nothing left to restore.
		if (!StoredData.buyApp)
		{
			
			// Restore is sent only after two seconds of level time, and only once. The note in
			// Start warns that requests made before the init callback return errors.
			if ( Time.timeSinceLevelLoad > 2f && !checkAlreadyBuy)
			{
				
				checkAlreadyBuy = true;
				
				restoreClicked();
				
			}
			
		}
	}

	// sends a request for restoring the purchased items of the current logged in account in Google play or Apple store
	private void restoreClicked()
	{
		if (StatusText != null)
			StatusText.text = "restoreClicked";

		// send request to restore non-consuming managed items for this user.
		InAppPurchaseManager.MainInAppAPI.Restore(restoreAppsCallback);
	}

	// this is the platform initialization callback which informs the system is ready to accept requests
	private void createdCallback(bool succeeded)
	{
		if (StatusText != null)
			StatusText.text = "Init: " + succeeded + Environment.NewLine + Environment.NewLine;

		// Called only after Init reports back, as the note in Start asks. It runs even when
		// succeeded is false.
		InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(awardInterruptedPurchases);
	}
	
	// notifies if there is consuming apps, like coins, ... that was bought but need to delivered (only used when purchase app was interrupted by any reason)
	private void awardInterruptedPurchases(string inAppID, bool succeeded)
	{
		// -1 means the id is not among the ids passed to Init. Such ids are ignored without any
		// status text.
		int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

		if (index != -1)
		{
			if (StatusText != null)
				StatusText.text += "Interrupted Restore Status: " + inAppID + ": " + succeeded + " Index: " + index;
	
			if (StatusText != null)
				StatusText.text += Environment.NewLine + Environment.NewLine;
		}
	}

	// notifies bought an app
	private void buyAppCallback(string inAppID, string receipt, bool succeeded)
	{
		int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

		if (index != -1)
		{
			if (StatusText != null)
				StatusText.text += "Buy Status: " + inAppID + ": " + succeeded + " Index: " + index;
	
			if (!string.IsNullOrEmpty(receipt))
			{
				if (StatusText != null)
					StatusText.text += Environment.NewLine + Environment.NewLine;

				if (StatusText != null)
					StatusText.text += receipt;
			}
			
			// Only a successful purchase of item1 unlocks ad removal. Any other id only updates
			// the status text.
			if ( (succeeded) && (inAppID.Equals(item1)) )
			{
				
				StoredData.buyOK();
				Debug.Log("buyAppCallback");
				
			}
				
		}
		else if (StatusText != null)
		{
			// The id is not among the ids given to Init, so it is reported as failed.
			StatusText.text += "Failed: " + inAppID + Environment.NewLine;
		}
	}

	// notifies restore apps requests
	private void restoreAppsCallback(string inAppID, bool succeeded)
	{
		int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

		if (index != -1)
		{
			if (StatusText != null)
				StatusText.text += "Restore Status: " + inAppID + ": " + succeeded + " Index: " + index;
			
			// A restored item1 is recorded exactly like a fresh purchase, so the ad-free state
			// comes back without buying again.
			if ((inAppID.Equals(item1))&&(succeeded))
				StoredData.buyOK();
	
			if (StatusText != null)
				StatusText.text += Environment.NewLine + Environment.NewLine;
		}
		else if (StatusText != null)
		{
			StatusText.text += "Failed: " + inAppID + Environment.NewLine;
		}
	}
}
