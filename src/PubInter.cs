/*
 * Requests and shows a full-screen interstitial ad through Reign's InterstitialAdManager, using
 * static fields so one ad serves every PubInter instance. Each Start counts down a static display
 * budget, resets the per-scene flags and, the first time only, builds the ad. Update then runs a
 * tick every half second: the first tick asks the ad to cache, later ticks wait until the LOADED
 * event reports a cached ad, then hide the loading canvas and show the ad when the countdown has
 * reached zero. eventCallback records the cache state and echoes each event to MessageText.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Reign;

public class PubInter : MonoBehaviour
{
    static PubInter singleton;
    static bool created = false;
    /// <summary>
    /// Set only by the LOADED event and cleared by each Start, so showing waits for a load reported
    /// after this Start.
    /// </summary>
    static bool adIsCached = false;
    /// <summary>
    /// Set by Start so that the first Update tick calls ad.Cache exactly once per Start.
    /// </summary>
    static bool askCache = false;
    static InterstitialAd ad = null;
    /// <summary>
    /// Limits Update to one show attempt per Start, whether or not the countdown lets the ad
    /// appear.
    /// </summary>
    static bool showAD = false;
    /// <summary>
    /// It starts above the 0.5 s tick threshold, so the first Update tick runs on the first frame.
    /// </summary>
    float dt = 2.0f;
    float dtTotal = 0;
    public bool actif;
    public Text MessageText;
    public GameObject LoadingCanvas;
    /// <summary>
    /// Static countdown of Starts until an ad is shown. It starts at 2, so the 2nd Start shows the
    /// ad and resets it to 5; the next shows come on the 7th, 12th and later Starts.
    /// </summary>
    static int nbAffichage = 2;
    /// <summary>
    /// A diagonal over 6 inches counts as a tablet. For example, 2048x2732 at 264 dpi gives a 12.9
    /// in diagonal, so the tablet unit ID is used.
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
        double size = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        if (size > 6)
        {
            return true;
        }
        return false;
    }

    // Use this for initialization
    void Start()
    {
        // The countdown moves on even when the app was bought and the object is removed right
        // after.
        nbAffichage--;
        if (StoredData.buyApp == true)
        {
            Destroy(gameObject);
            LoadingCanvas.SetActive(false);
            return;
        }
        dt = 2.0f;
        showAD = false;
        adIsCached = false;
        singleton = this;
        askCache = true;
        // The ad already exists, so only the flags above are reset; Update still calls Cache
        // again.
        if (created)
        {
            return;
        }
        created = true;
        InterstitialAdDesc desc = new InterstitialAdDesc();
        desc.Testing = false;
        desc.EventCallback = eventCallback;
        desc.UseClassicGUI = false;
        desc.GUIOverrideEnabled = false;
        // Sort index 1001 is one above the 1000 the banners use.
        desc.UnityUI_SortIndex = 1001;
        /* WinRT */
        desc.WinRT_AdAPI = InterstitialAdAPIs.MICROSOFT_ADVERTISING_INTERSTITIAL;
        /* WP8 */
        desc.WP8_AdAPI = InterstitialAdAPIs.ADMOB_INTERSTITIAL;
        desc.WP8_AdMob_UnitID = "YOUR_ADMOB_WP8_INTERSTITIAL_UNIT_ID";
        desc.WP8_AdDuplex_ApplicationKey = string.Empty;
        desc.WP8_AdDuplex_UnitID = string.Empty;
        /* iOS */
        desc.iOS_AdAPI = InterstitialAdAPIs.ADMOB_INTERSTITIAL;
        if (IsTablet())
        {
            desc.iOS_AdMob_UnitID = "YOUR_ADMOB_IOS_TABLET_INTERSTITIAL_UNIT_ID";
        }
        else
        {
            desc.iOS_AdMob_UnitID = "YOUR_ADMOB_IOS_PHONE_INTERSTITIAL_UNIT_ID";
        }
        /* Android */
        desc.Android_AdAPI = InterstitialAdAPIs.ADMOB_INTERSTITIAL;
        // With n from 0 to 99, values 0-19, 20-39, 40-59 and 60-79 each pick units 1 to 4 (20%
        // each), 80-89 picks unit 5 and 90-99 unit 6.
        int n = UnityEngine.Random.Range(0, 100);
        if (n < 20)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_1";
        }
        else if (n < 40)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_2";
        }
        else if (n < 60)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_3";
        }
        else if (n < 80)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_4";
        }
        else if (n < 90)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_5";
        }
        else
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID_6";
        }
        desc.Android_Amazon_ApplicationKey = string.Empty;
        ad = InterstitialAdManager.CreateAd(desc, createdCallback);
    }
    /// <summary>
    /// Reports whether the interstitial was created; caching and showing are driven from Update,
    /// not from here.
    /// </summary>
    void createdCallback(bool success)
    {
        UnityEngine.Debug.Log(success);
        if (success)
        {
            if (MessageText)
            {
                MessageText.text = "Ad created successfully!";
            }
        }
        else
        {
            if (MessageText)
            {
                MessageText.text = "Failed to create InterstitialAd!";
            }
        }

    }

    // In the InterstitialAdEventCallbackMethod, you can check to see what the ad 
    // instance is doing at each step in the ad request/show cycle.
    static void eventCallback(InterstitialAdEvents adEvent, string eventMessage)
    {
        UnityEngine.Debug.Log(adEvent);
        switch (adEvent)
        {
            case InterstitialAdEvents.FAILED_TO_RECIEVE:
                // used for debugging.
                UnityEngine.Debug.LogError(eventMessage);
                if (singleton.MessageText)
                {
                    singleton.MessageText.text = eventMessage;
                }
                break;
            case InterstitialAdEvents.CANCELED:
                // Called if the interstitial could not cache, or could not be displayed for some reason.
                if (singleton.MessageText)
                {
                    singleton.MessageText.text = "Ad Canceled!";
                }
                break;
            case InterstitialAdEvents.CLICKED:
                // Called if someone clicked the ad.
                if (singleton.MessageText)
                {
                    singleton.MessageText.text = "Ad Clicked!";
                }
                break;
            // This is the only place that marks the ad ready, which lets Update go on to show it.
            case InterstitialAdEvents.LOADED:
                // Called when an interstitial has been cached, and the ad is ready to be displayed.
                adIsCached = true;
                if (singleton.MessageText)
                {
                    singleton.MessageText.text = "Ad Cached!";
                }
                break;
            case InterstitialAdEvents.SHOWN:
                // Called after the interstitial is shown.

                if (singleton.MessageText)
                {
                    singleton.MessageText.text = "Ad Shown!";
                }
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // dt acts as a half-second tick timer; dtTotal only grows.
        dt += Time.deltaTime;
        dtTotal += Time.deltaTime;
        if (dt > 0.5f)
        {
            // The loading canvas is hidden on any tick once Loading.niveau is 0, whether or not an
            // ad is ready.
            if (dtTotal > 0 && Loading.niveau == 0)
            {
                LoadingCanvas.SetActive(false);
            }

            dt = 0.0f;
            // Checked on every tick, so a purchase made during the scene also removes this object.
            if (StoredData.buyApp == true)
            {
                Destroy(gameObject);
            }
            if (askCache)
            {
                askCache = false;
                if (MessageText)
                {
                    singleton.MessageText.text = "adIsCached:" + adIsCached;
                }
                Debug.Log("adIsCached:" + adIsCached);
                ad.Cache();
                // Setting dt above 0.5 makes the very next frame run a tick, which starts polling
                // adIsCached.
                dt = 10.0f;
            }
            else
            {
                if (MessageText)
                {
                    singleton.MessageText.text = "ad.Show:" + showAD;
                }
                // Once a cached ad is seen, showAD is set so this block runs once per Start, even
                // when the countdown skips the actual Show.
                if (!showAD && adIsCached)
                {
                    LoadingCanvas.SetActive(false);
                    showAD = true;
                    if (MessageText)
                    {
                        singleton.MessageText.text = "ad.Show:" + showAD;
                    }
                    Debug.Log("ad.Show:" + showAD);
                    if (nbAffichage <= 0)
                    {
                        ad.Show();
                        nbAffichage = 5;
                    }
                }
            }
        }
    }
}
