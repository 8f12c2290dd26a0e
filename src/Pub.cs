/*
 * Shows one banner ad at the top of the screen through Reign's AdManager. Static fields share the
 * ad among all Pub instances, so it outlives the component that created it. Start decides whether
 * to hide the ad, show it again, or build it: it fills a per-platform AdDesc and calls
 * AdManager.CreateAd only when no ad has been created yet. A FAILED_TO_RECIEVE event clears
 * created, switches the Android network and raises erreur, so Update destroys the component and
 * the next active Start builds a new ad with the other network. Each frame, Update keeps
 * ad.Visible in step with the public static actif flag.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Reign;

public class Pub : MonoBehaviour
{
    /// <summary>
    /// Set in Start before the ad is built, because the static eventCallback has no instance and
    /// reaches AdStatusText only through this field.
    /// </summary>
    static Pub singleton;
    /// <summary>
    /// Static, so it lasts beyond this component; while it is true, a later Start shows the
    /// existing ad again instead of asking for another. eventCallback clears it after a failed
    /// load.
    /// </summary>
    static bool created = false;
    static Ad ad = null;
    public static float dt = 0.0f;
    /// <summary>
    /// Raised by eventCallback on a failed load and read by Update to destroy this object; an
    /// active Start clears it before going on.
    /// </summary>
    static bool erreur = false;
    public Text AdStatusText;
    public GameObject toDelete;
    /// <summary>
    /// Public switch that other code sets to show or hide the banner; Update applies it to
    /// ad.Visible every frame.
    /// </summary>
    public static bool actif = false;
    /// <summary>
    /// True selects AdMob and false selects Amazon Ads on Android; each failed load flips it, so
    /// the next build tries the other network.
    /// </summary>
    public static bool androidAd = true;
    /// <summary>
    /// Treats the device as a tablet when its diagonal in inches is over 6. For example, 1536x2048
    /// px at 264 dpi gives 5.82 x 7.76 in and a 9.7 in diagonal, so true; 1080x1920 at 441 dpi
    /// gives about 5.0 in, so false.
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
        if (StoredData.buyApp == true)
        {
            actif = false;
            // Destroy takes effect only at the end of the frame, so Start keeps running; actif is
            // now false, so the check below returns before any ad is built.
            Destroy(gameObject);
        }
        Debug.Log("PubHaut:" + actif);
        if (!actif)
        {
            // Another instance may already have made the shared ad, so it is hidden while banners
            // are off.
            if (ad != null)
            {
                ad.Visible = false;
            }
            return;
        }
        dt = 0.0f;
        erreur = false;
        singleton = this;
        // A later instance reuses the static ad and only makes it visible again.
        if (created)
        {
            if (ad != null)
            {
                ad.Visible = true;
            }
            return;
        }
        created = true;
        Debug.Log("PubHaut:Create new ads");
        AdDesc desc = new AdDesc();
        desc.Testing = false;

        desc.Visible = true;
        // Load failures reported to this callback drive the network switch and the rebuild.
        desc.EventCallback = eventCallback;
        desc.UseClassicGUI = false;
        desc.GUIOverrideEnabled = false;
        desc.UnityUI_SortIndex = 1000;
        /* Editor */
        desc.Editor_AdAPI = AdAPIs.AdDuplex;
        desc.Editor_AdGravity = AdGravity.TOP;
        desc.Editor_AdScale = 2.0f;
        desc.Editor_MillennialMediaAdvertising_APID = string.Empty;
        desc.Editor_MillennialMediaAdvertising_AdGravity = AdGravity.TOP;
        /* WinRT */
        desc.WinRT_AdAPI = AdAPIs.MicrosoftAdvertising;
        desc.WinRT_MicrosoftAdvertising_ApplicationID = string.Empty;
        desc.WinRT_MicrosoftAdvertising_UnitID = string.Empty;
        desc.WinRT_MicrosoftAdvertising_AdGravity = AdGravity.TOP;
        desc.WinRT_MicrosoftAdvertising_AdSize = WinRT_MicrosoftAdvertising_AdSize.MOBILEAPP_10003;
        /* WP8 */
        desc.WP8_AdAPI = AdAPIs.MicrosoftAdvertising;
        desc.WP8_MicrosoftAdvertising_ApplicationID = "YOUR_MICROSOFT_ADVERTISING_APPLICATION_ID";
        // Random.Range on ints excludes its upper bound and returns 0 or 1, so each of the two WP8
        // unit IDs has an even chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            desc.WP8_MicrosoftAdvertising_UnitID = "YOUR_MICROSOFT_ADVERTISING_UNIT_ID_1";
        }
        else
        {
            desc.WP8_MicrosoftAdvertising_UnitID = "YOUR_MICROSOFT_ADVERTISING_UNIT_ID_2";
        }
        desc.WP8_MicrosoftAdvertising_AdGravity = AdGravity.TOP;
        desc.WP8_MicrosoftAdvertising_AdSize = WP8_MicrosoftAdvertising_AdSize.DEFAULT;
        desc.WP8_AdMob_AdSize = WP8_AdMob_AdSize.DEFAULT;
        /* BB10 */
        desc.BB10_AdAPI = AdAPIs.MillennialMediaAdvertising;
        desc.BB10_BlackBerryAdvertising_ZoneID = string.Empty;
        desc.BB10_BlackBerryAdvertising_AdGravity = AdGravity.TOP;
        desc.BB10_BlackBerryAdvertising_AdSize = BB10_BlackBerryAdvertising_AdSize.BANNER;
        desc.BB10_MillennialMediaAdvertising_APID = string.Empty;
        desc.BB10_MillennialMediaAdvertising_AdGravity = AdGravity.TOP;
        desc.BB10_AdScale = 2.0f;
        /* iOS */
        desc.iOS_AdAPI = AdAPIs.AdMob;
        desc.iOS_iAd_AdGravity = AdGravity.TOP;
        desc.iOS_AdMob_AdGravity = AdGravity.TOP;
        // The tablet test also picks the Amazon Ads size used on Android, not only the iOS AdMob
        // size.
        if (IsTablet())
        {
            desc.iOS_AdMob_UnitID = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
            desc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.LARGE_BANNER;
            desc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.LARGE_BANNER;
        }
        else
        {
            desc.iOS_AdMob_UnitID = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
            desc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.BANNER;
            desc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.DEFAULT;
        }
        /* Android */
        desc.Android_AdMob_AdGravity = AdGravity.TOP;
        // n runs from 0 to 99. Values 0-49 pick unit 1, 50-69 unit 2, 70-84 unit 4, 85-89 unit 5
        // and 90-99 unit 6, so a roll of 72 lands on unit 4.
        int n = UnityEngine.Random.Range(0, 100);
        if (n < 50)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_1";
        }
        else if (n < 70)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_2";
        }
        else if (n < 70)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_3";
        }
        else if (n < 85)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_4";
        }
        else if (n < 90)
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_5";
        }
        else
        {
            desc.Android_AdMob_UnitID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID_6";
        }
        desc.Android_AmazonAds_ApplicationKey = "YOUR_AMAZON_ADS_APPLICATION_KEY";
        desc.Android_AmazonAds_AdGravity = AdGravity.TOP;
        Debug.Log("androidAd=" + androidAd);
        if (androidAd)
        {
            desc.Android_AdAPI = AdAPIs.AdMob;
        }
        else
        {
            desc.Android_AdAPI = AdAPIs.AmazonAds;
        }
        // The ad is kept in the static field so that later instances and Update work on the same
        // object; the creation outcome comes later through adCreatedCallback.
        ad = AdManager.CreateAd(desc, adCreatedCallback);
    }
    /// <summary>
    /// Reports the creation result in the optional status text and in the log; it changes no state.
    /// </summary>
    void adCreatedCallback(bool succeeded)
    {
        if (AdStatusText)
        {
            AdStatusText.text = succeeded ? "Ads Succeded" : "Ads Failed";
        }
        Debug.Log("PubHaut adCreatedCallback:" + succeeded);
    }

    /// <summary>
    /// Callback triggered when Ad Events occur.  Can be used for debugging or reacting to failures.
    /// </summary>
    /// <param name="adEvent">The AdEvent triggered.</param>
    /// <param name="eventMessage">An event message containing details, such as the error if the event was <code>FAILED_TO_RESIEVE</code></param>
    static void eventCallback(AdEvents adEvent, string eventMessage)
    {
        Debug.Log("PubHaut eventCallback:" + eventMessage);
        switch (adEvent)
        {
            // Resets the shared state so that the next Start with actif set builds a new ad on the
            // other Android network; erreur makes Update remove this object.
            case AdEvents.FAILED_TO_RECIEVE:
                {
                    if (singleton.AdStatusText)
                    {
                        singleton.AdStatusText.text = "Error: " + eventMessage;
                    }
                    erreur = true;
                    androidAd = !androidAd;
                    created = false;
                    Debug.Log("PubHaut Error:" + eventMessage);
                }
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (ad != null)
        {
            // It writes only when the two values disagree, so the log line appears on each change
            // and not on every frame.
            if (ad.Visible == false && actif == true)
            {
                ad.Visible = true;
                Debug.Log("PubHaut actif=" + actif + " ad.Visible=" + ad.Visible);
            }
            else if (ad.Visible == true && actif == false)
            {
                Debug.Log("PubHaut actif=" + actif + " ad.Visible=" + ad.Visible);
                ad.Visible = false;
            }
        }
        // The shared ad itself is left alone here; only this component goes.
        if (erreur)
        {
            Destroy(gameObject);
        }
    }
}
