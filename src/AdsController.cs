/*
 * Runs the game's ad rotation as one persistent object that polls from Update every half second.
 * Awake keeps a single instance across scenes, fills static lists of banner and interstitial unit
 * ids and starts a server request whose reply, followed by a country lookup, can switch banners
 * over to the RevMob component. Start builds the banner, interstitial and RevMob components and,
 * in most runs, a Chartboost one. Update then moves to the next unit id whenever a component
 * reports an error, asks each provider to cache and shows an interstitial once the timer has run
 * out. Components report readiness through the public static cached flags, which Update clears
 * before each cache request and after each show.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class AdsController : MonoBehaviour
{
    /// <summary>
    /// The first instance to reach Awake outside the Windows editor; any later one destroys itself,
    /// so the lists, indexes and timers exist once.
    /// </summary>
    static AdsController singleton;

    public GameObject adsBanner;
    public GameObject adsInter;
    public GameObject adsChartboost;
    public GameObject adsRevmob;

    public GameObject canvasLoading;

    /// <summary>
    /// Passed to the banner on every tick and read by AdsRevmob: true places the banner at the top
    /// of the screen, false at the bottom.
    /// </summary>
    public static bool showTopBanner=true;

    /// <summary>
    /// Seconds until an interstitial may be shown: 30 after Start and 60 after each show. It keeps
    /// going negative while nothing is ready to show.
    /// </summary>
    float delayInter;
    /// <summary>
    /// Tick accumulator; starting at -2 puts the first poll at about 2.5 seconds, and later polls
    /// come every 0.5 seconds.
    /// </summary>
    float dt;

    AdsBanner _adsBanner;
    AdsInter _adsInter;
    AdsCharboost _adsChartboost;
    AdsRevmob _adsRevmob;

    /// <summary>
    /// Indexes into listBanner and listInter of the unit id in use; they advance on error and wrap
    /// back to 0.
    /// </summary>
    int posBanner;
    int posInter;

    static List<string> listBanner;
    static List<string> listInter;

    /// <summary>
    /// Set true by AdsInter's Cached event; cleared here before each cache request and after a
    /// show.
    /// </summary>
    public static bool InterCached;
    
    /// <summary>
    /// askInterCache lets only one cache request go out until the ad is shown or replaced.
    /// askShowInter turns true when delayInter reaches 0 and stays true until an interstitial is
    /// shown.
    /// </summary>
    bool askInterCache;
    bool askShowInter;

    public static bool chartboostCached;
    bool askChartboostCache;

    public static bool revmobCached;
    bool askRevmobCache;

    /// <summary>
    /// Once true, banners come only from RevMob; nothing in this class sets it back to false.
    /// </summary>
    bool revmobOnly;

    /// <summary>
    /// countryCode is filled by GetGEO; getIPText holds the raw reply from GetIP and is also
    /// searched by Update.
    /// </summary>
    string countryCode=string.Empty;
    string getIPText=string.Empty;

    IEnumerator GetIP()
    {
        // A random tick from 0 to 99999 goes into the query string, so successive request URLs
        // differ.
        string PostInfoUrl = "http://" + GestionInternet.adresseServeur + "/Orcwar/getIP.php?&tick=" + UnityEngine.Random.Range(0, 100000);

        // Create a form object for sending device info to the server
        WWWForm form = new WWWForm();
        
        form.AddField ("uid", StoredData.uid);
        form.AddField ("platform", Application.platform.ToString());
        form.AddField ("version", StoredData.version);
        form.AddField ("language", Application.systemLanguage.ToString());
        
        // Create a download object
        WWW www = new WWW(PostInfoUrl, form);
        
        // Wait until the download is done
        yield return www;
        
        if(www != null)
        {
            // On a network error the coroutine ends quietly: getIPText stays empty and no country
            // lookup is made.
            if(www.error != null)
            {
                yield break;
            }
            
            getIPText = www.text;

            // Started only after a successful reply, because GetGEO reads getIPText.
            StartCoroutine("GetGEO");
        }
    }

    IEnumerator GetGEO()
    {
        // The text before the first ';' is sent as the lookup key.
        string[] ss = getIPText.Split(';');
        string PostInfoUrl = "http://freegeoip.net/csv/" + ss[0];
        
        WWW www = new WWW(PostInfoUrl);
        yield return www;
        if(www != null)
        {
            if(www.error != null)
            {
                yield break;
            }

            string[] arrayp = www.text.Split(',');
            // The reply is read as comma-separated values, and its second field is taken as the
            // country code.
            countryCode = arrayp[1];
        }
    }

    /// <summary>
    /// Returns the screen diagonal in whole inches, truncated: 1920x1080 at 440 dpi is about 4.36
    /// by 2.45 inches, a diagonal of about 5.01, so 5. AdsRevmob uses it to choose a banner size.
    /// </summary>
    public static int ScreenSize()
    {
        // A screen whose density is not known (0) counts as a phone.
        if (Screen.dpi == 0)
        {
            return 0;
        }
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        double diagonal = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        return (int)diagonal;
    }

    void Awake()
    {
        // The lookup is started before either early return below.
        StartCoroutine("GetIP");

        // In the Windows editor no ads run: the object is removed and the loading screen is hidden
        // at once.
        if(Application.platform==RuntimePlatform.WindowsEditor)
        {
            Destroy(this.gameObject);
            if(canvasLoading)
            {
                canvasLoading.SetActive(false);
            }
            return;
        }

        if (singleton != null && singleton != this)
        {
            Destroy(this.gameObject);
            return;
        }
        
        singleton = this;
        DontDestroyOnLoad(this.gameObject);

        // Order matters, because ids are tried from index 0 upward as each one fails. AdsInter
        // treats an id without the ca-app-pub prefix as an Amazon application key.
        listBanner=new List<string>();
        listInter=new List<string>();
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_01");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_02");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_03");
        listBanner.Add("AMAZON_APP_KEY");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_04");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_05");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_06");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_07");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_08");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_09");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_10");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_11");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_12");
        listBanner.Add("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_13");


        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_01");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_02");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_03");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_04");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_05");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_06");
        listInter.Add("AMAZON_APP_KEY");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_07");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_08");
        listInter.Add("ca-app-pub-XXXXXXXXXXXXXXXX/INTER_UNIT_09");
        

        posBanner=0;posInter=0;
    }
    
    void Start()
    {
        // A bought app shows no ads: the loading screen is hidden and the controller is removed
        // before any ad component exists.
        if(StoredData.buyApp)
        {
            if(canvasLoading)
            {
                canvasLoading.SetActive(false);
            }
            Destroy(this.gameObject);
            return;
        }

        delayInter=30f;
        dt=-2f;
        
        GameObject g=(GameObject)GameObject.Instantiate(adsBanner);
        _adsBanner=g.GetComponent<AdsBanner>();
        _adsBanner.InitAds(listBanner[posBanner]);
        
        GameObject gg=(GameObject)GameObject.Instantiate(adsInter);
        _adsInter=gg.GetComponent<AdsInter>();
        _adsInter.InitAds(listInter[posInter]);
        
        // Range(0, 100) returns 0 to 99, so the values 11 to 99 create Chartboost, 89 chances in
        // 100. Without it, Update falls back to RevMob for interstitials.
        if(UnityEngine.Random.Range(0, 100)>10)
        {
            GameObject gg2=(GameObject)GameObject.Instantiate(adsChartboost);
            _adsChartboost=gg2.GetComponent<AdsCharboost>();
        }

        GameObject gg3=(GameObject)GameObject.Instantiate(adsRevmob);
        _adsRevmob=gg3.GetComponent<AdsRevmob>();       
    }
    
    void Update ()
    {
        dt+=Time.deltaTime;

        delayInter-=Time.deltaTime;
        if(delayInter<=0f)
        {
            askShowInter=true;
        }

        if(dt>0.5f)
        {
            // The GetIP reply is searched for ';' followed by the country code; a match moves
            // banners to RevMob for the rest of the session.
            if(getIPText.Contains(";"+countryCode))
            {
                revmobOnly=true;
            }

            dt=0f;
            if (canvasLoading == null)
            {
                canvasLoading = GameObject.Find("LoadingCanvas");
            }
            // The loading canvas is hidden only while Loading.niveau is 0, and the same condition
            // gates every interstitial show below.
            if(canvasLoading&&Loading.niveau==0)
            {
                canvasLoading.SetActive(false);
            }

            if(revmobOnly)
            {
                _adsRevmob.ShowBanner();
                if(_adsBanner!=null)
                {
                    _adsBanner.Hide();
                }
            }
            else
            {
                if(_adsBanner==null)
                {
                    GameObject g=(GameObject)GameObject.Instantiate(adsBanner);
                    _adsBanner=g.GetComponent<AdsBanner>();
                    _adsBanner.InitAds(listBanner[posBanner]);
                }

                if(_adsBanner!=null&&_adsBanner.error)
                {
                    // With 14 ids, an error at index 13 makes posBanner 14, which is past Count-1
                    // (13), so it wraps to 0 and RevMob takes over the banner.
                    posBanner++;
                    if(posBanner>listBanner.Count-1)
                    {
                        posBanner=0;
                        revmobOnly=true;
                    }
                    _adsBanner.DeleteAds();
                }
                
                if(_adsBanner!=null)
                {
                    // A purchase made while the game runs hides the banner and removes the
                    // controller.
                    if(StoredData.buyApp)
                    {
                        _adsBanner.Hide();
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        _adsBanner.Show(showTopBanner);
                    }
                }
            }

            // Each provider gets one cache request until its ad is shown. The cached flag is
            // cleared first, so a stale true is not acted on.
            if(_adsChartboost!=null&&!askChartboostCache)
            {
                askChartboostCache=true;
                chartboostCached=false;
                _adsChartboost.AskCache();
            }
            
            if(_adsRevmob!=null&&!askRevmobCache)
            {
                askRevmobCache=true;
                revmobCached=false;
                _adsRevmob.AskCache();
            }

            // Fallbacks are used when the primary interstitial has errored, or when a fallback is
            // ready and the primary is not. Chartboost is preferred whenever its component exists;
            // RevMob is used only when no Chartboost component was created.
            if((_adsInter!=null&&_adsInter.error)||(chartboostCached&&!InterCached)||(revmobCached&&!InterCached))
            {
                if(_adsChartboost!=null)
                {
                    if(chartboostCached&&askShowInter&&Loading.niveau==0)
                    {
                        Debug.Log("Show Chartboost");
                        delayInter=60f;
                        askShowInter=false;
                        askChartboostCache=false;
                        chartboostCached=false;
                        _adsChartboost.Show();
                    }
                }
                else if(_adsRevmob!=null)
                {
                    if(revmobCached&&askShowInter&&Loading.niveau==0)
                    {
                        Debug.Log("Show Rebvmob");
                        delayInter=60f;
                        askShowInter=false;
                        askRevmobCache=false;
                        revmobCached=false;
                        _adsRevmob.ShowInter();
                    }
                }
            }
            // The primary unit is looked after in any case, so an errored one is rotated and
            // rebuilt while a fallback stands in for it.
            {
                // Unity's overloaded equality makes a destroyed component compare null. So after
                // DeleteAds, the next tick lands here and builds a fresh interstitial from the
                // advanced posInter, with its cache state reset.
                if(_adsInter==null)
                {
                    Debug.Log("Create a new _adsInter");
                    GameObject gg=(GameObject)GameObject.Instantiate(adsInter);
                    _adsInter=gg.GetComponent<AdsInter>();
                    _adsInter.InitAds(listInter[posInter]);

                    askInterCache=false;
                    InterCached=false;
                    Debug.Log("Create a new _adsInter OK");
                }
                
                if(_adsInter!=null)
                {
                    // An errored unit moves posInter on with wrap-around (10 ids, so index 9 goes
                    // back to 0) and is destroyed. AdsInter also sets error after its Shown and
                    // Hidden events, so every shown ad is replaced by the next id in this way.
                    if(_adsInter.error)
                    {
                        askInterCache=false;
                        InterCached=false;
                        posInter++;
                        if(posInter>listInter.Count-1)
                        {
                            posInter=0;
                        }
                        _adsInter.DeleteAds();

                        if(_adsInter)
                        {
                            Destroy(_adsInter);
                        }
                    }
                    else
                    {
                        if(!askInterCache)
                        {
                            askInterCache=true;
                            InterCached=false;
                            _adsInter.AskCache();
                        }
                        
                        if(InterCached&&askShowInter&&Loading.niveau==0)
                        {
                            Debug.Log("Show Inter");
                            delayInter=60f;
                            askShowInter=false;
                            InterCached=false;
                            askInterCache=false;
                            _adsInter.Show();
                        }
                        // When the timer is more than 10 seconds past due and nothing is cached,
                        // the unit is treated as failed so the next id gets tried. Setting
                        // delayInter to 1 holds off another reset for about 11 seconds, while
                        // askShowInter stays set.
                        if(!InterCached&&askShowInter&&Loading.niveau==0&&delayInter<(-10f))
                        {
                            Debug.Log("Reset Inter");
                            _adsInter.error=true;
                            delayInter=1f;
                        }
                    }
                }
            }
        }
    }

}
