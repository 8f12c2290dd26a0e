using UnityEngine;
using System;

using Reign;

/// <summary>
/// One interstitial instance bound to one unit id. It reports only through its error flag and
/// AdsController.InterCached.
/// </summary>
public class AdsInter : MonoBehaviour
{
    public bool adIsCached;
    public bool error;

    InterstitialAdDesc desc;
    InterstitialAd ad;

    /// <summary>
    /// Devices with a diagonal over 6 inches count as tablets and get the iOS tablet unit.
    /// </summary>
    bool IsTablet()
    {
        // A screen whose density is not known (0) counts as a phone.
        if (Screen.dpi == 0)
        {
            return false;
        }
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        double diagonal = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        if(diagonal>6)
        {
            return true;
        }
        return false;
    }

    public void SimulError()
    {
        error=true;
        Debug.Log("AdsInter;SimulError");
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        desc = new InterstitialAdDesc();

        // The random suffix keeps names apart while an old instance is still being destroyed.
        this.gameObject.name="AdsInter"+UnityEngine.Random.Range(0, 100);
    }

    public void InitAds(string id)
    {
        adIsCached=false;

        // Setup the ad description object
        desc.Testing = false;
        desc.EventCallback = eventCallback;
        desc.UseClassicGUI = false;
        desc.GUIOverrideEnabled = false;
        desc.UnityUI_SortIndex = 1001;

        /* If you need to manually set the interstitial ad API to use on a per-platform basis,
         * you can modify the following assignments. Available APIs can be found under 
         * the InterstitialAd static class API. */
        desc.WinRT_AdAPI = InterstitialAdAPIs.AdDuplex;
        desc.WP8_AdAPI = InterstitialAdAPIs.AdMob;
        desc.WP8_AdMob_UnitID = "ca-app-pub-XXXXXXXXXXXXXXXX/WP8_INTER_UNIT";
        desc.WP8_AdDuplex_ApplicationKey = string.Empty;
        desc.WP8_AdDuplex_UnitID = string.Empty;
        desc.iOS_AdAPI = InterstitialAdAPIs.AdMob;
        if(IsTablet())
        {
            desc.iOS_AdMob_UnitID = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_TABLET_INTER_UNIT";
        }
        else
        {
            desc.iOS_AdMob_UnitID = "ca-app-pub-XXXXXXXXXXXXXXXX/IOS_PHONE_INTER_UNIT";
        }
        desc.Android_AdMob_UnitID = id;
        desc.Android_Amazon_ApplicationKey = id;
        // The same id list holds AdMob units and the Amazon key; the prefix decides which Android
        // API is used.
        if(id.StartsWith("ca-app-pub"))
        {
            desc.Android_AdAPI = InterstitialAdAPIs.AdMob;
        }
        else
        {
            desc.Android_AdAPI = InterstitialAdAPIs.Amazon;
        }

        ad = Reign.InterstitialAdManager.CreateAd(desc, this.createdCallback);
    }

    void createdCallback(bool succeeded)
    {
        if (succeeded)
        {
        }
        else
        {
            Debug.LogError("Failed to create InterstitialAd!");
            // The controller sees this flag on its next tick and rotates to the next unit.
            error=true;
        }
    }
    
    void eventCallback(InterstitialAdEvents adEvent, string eventMessage)
    {
        switch (adEvent)
        {
            // When cached, flag it for the controller.
        case InterstitialAdEvents.Cached:
            Debug.Log("Inter eventCallback Cached");
            AdsController.InterCached=true;
            break;
            
            // Notification that an InterstitialAdEvents occurred with the interstitial ad view.
        case InterstitialAdEvents.Error:
            Debug.Log("Inter eventCallback Error");
            error=true;
            break;
            
            // Notification that user has been shown the interstitial ad.
        case InterstitialAdEvents.Shown:
            // Any shown or hidden ad retires this instance, so the controller builds a new one
            // instead of reusing it.
            error=true;
            break;
            
            // Notification that a easy to use API interstitial ad was hidden.
        case InterstitialAdEvents.Hidden:
            error=true;
            break;
            
            // Easy to use API interstitial ad has started being cached.
        case InterstitialAdEvents.Caching:
            break;
        }
    }
    
    public void Show()
    {
        if (ad != null)
        {
            ad.Show();
        }
    }
    
    public void AskCache()
    {
        if (ad != null)
        {
            ad.Cache();
        }
    }

    public void DeleteAds()
    {
        Destroy(this.gameObject);
    }
}
