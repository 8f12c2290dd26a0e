/*
 * Wraps a single RevMob session that supplies a banner and a fullscreen interstitial for
 * AdsController. Awake starts the session and picks a banner size from the screen. The listener
 * callbacks only set flags, and ShowBanner, polled by the controller, acts on them by showing,
 * rebuilding or moving the banner. AskCache replaces the fullscreen ad, AdDidReceive reports it to
 * the controller through AdsController.revmobCached, and ShowInter then displays it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdsRevmob : MonoBehaviour, IRevMobListener
{
    static AdsRevmob singleton;

    /// <summary>
    /// RevMobBannerCached is set when the current banner arrives; RevMobBannerAskShow makes Show
    /// run only once per banner. CreateRevMobBanner clears both.
    /// </summary>
    bool RevMobBannerCached;
    bool RevMobBannerAskShow;

    bool RevMobInterCached;

    private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>
    {
        { "Android", "REVMOB_ANDROID_APP_ID" },
        { "IOS", "REVMOB_IOS_APP_ID" }
    };
    /// <summary>
    /// Set by the failure, click and close callbacks; when the banner flag is set, the next
    /// ShowBanner call rebuilds the banner.
    /// </summary>
    bool askCreatedRevMobBanner;
    bool askCreatedRevMobInter;

    RevMob revmob;
    RevMobFullscreen fullscreen;
    RevMobFullscreen rewardedVideo;
    RevMobBanner customBanner;

    /// <summary>
    /// Counts ShowBanner calls for the periodic banner rebuild.
    /// </summary>
    int refreshTime;
    int height;
    int width;

    bool showBanner;

    /// <summary>
    /// Starts equal to the default of AdsController.showTopBanner, so the first call does not
    /// rebuild; any later change of position forces a rebuild.
    /// </summary>
    bool lastTopBanner=true;
    
    void Awake()
    {
        Debug.Log("AdsRevmob Awake");
        // Any later copy destroys itself, so only one session and one banner exist.
        if (singleton != null && singleton != this)
        {
            Destroy(this.gameObject);
            return;
        }
        
        singleton = this;
        DontDestroyOnLoad(this.gameObject);

        revmob = RevMob.Start(REVMOB_APP_IDS, this.gameObject.name);
        Debug.Log("AdsRevmob RevMob.Start");
       
        // ScreenSize truncates, so only diagonals of 9 inches or more pass the >8 test and get
        // 728x90. Other screens wider than 1000 pixels get 640x100, and the rest get 320x50.
        if(AdsController.ScreenSize()>8)
        {
            width=728;height=90;
        }
        else if(Screen.width>1000)
        {
            width=640;height=100;
        }
        else
        {
            width=320;height=50;
        }

        Debug.Log("AdsRevmob;Awake;Screen.w:"+Screen.width+" width="+width+" Screen.h:"+Screen.height+" height:"+height);        
    }

    public void ShowBanner()
    {  
        // At the controller's half-second poll, 61 calls, about 30 seconds, bring a fresh banner.
        refreshTime++;
        if(refreshTime>60)
        {
            refreshTime=0;
            CreateRevMobBanner();
        }
       
        // Show is asked for once per received banner.
        if(RevMobBannerCached && !RevMobBannerAskShow)
        {
            RevMobBannerAskShow=true;            
            if(customBanner!=null)
            {
                customBanner.Show();
            }
        }

        if(lastTopBanner!=AdsController.showTopBanner)
        {
            lastTopBanner=AdsController.showTopBanner;
            CreateRevMobBanner();
        }
        
        if(askCreatedRevMobBanner)
        {
            askCreatedRevMobBanner=false;
            CreateRevMobBanner();
        }
        
        // After a purchase, the banner is hidden and this component removes itself.
        if(StoredData.buyApp)
        {
            if(customBanner!=null)
            {
                customBanner.Hide();
            }            
            Destroy(this.gameObject);
        }
    }
    
    public void ShowInter()
    {
        fullscreen.Show();
    }
    
    public void HideBanner()
    {
        if(customBanner!=null)
        {
            customBanner.Hide();
        }            
    }

    public void AskCache()
    {
        // The previous fullscreen ad is released before a new one is requested.
        if (fullscreen != null)
        {           
            fullscreen.Release();
        }
        fullscreen = this.revmob.CreateFullscreen();
    }

    void CreateRevMobReward()
    {
        rewardedVideo = this.revmob.CreateRewardedVideo();
    }
    
    /// <summary>
    /// Clearing both flags makes ShowBanner wait for the new banner's AdDidReceive before showing
    /// it.
    /// </summary>
    void CreateRevMobBanner()
    {
        RevMobBannerAskShow=false;
        RevMobBannerCached=false;

        if (customBanner != null)
        {           
            customBanner.Release();
        }
        if(AdsController.showTopBanner)
        {
            // x centres the banner: a 1080-pixel-wide screen with a 640-wide banner gives
            // (1080-640)/2 = 220. At the bottom, y = Screen.height-height puts the banner's edge
            // flush with the screen's bottom.
            customBanner = this.revmob.CreateBanner((Screen.width-width)/2, 0, width, height);
        }
        else
        {
            customBanner = this.revmob.CreateBanner((Screen.width-width)/2, Screen.height-height, width, height);
        }
    }
    
    public void SessionIsStarted()
    {
        Debug.Log(">>> Session Started");	
        askCreatedRevMobInter=true;
        
        // The first banner is created only once the session has started.
        CreateRevMobBanner();
    }
    
    public void SessionNotStarted(string message)
    {
        Debug.Log(">>> Session not started");	
    }
    
    public void AdDidReceive(string revMobAdType)
    {
        Debug.Log(">>> AdDidReceive: " + revMobAdType);
        // A received event counts only while an ad object of that type is held; a banner one
        // allows the next ShowBanner to show it.
        if ((revMobAdType.Equals(RevMob.ADTYPE.BANNER)) && (customBanner != null)) {
            RevMobBannerCached=true;
        }   
        if ((revMobAdType.Equals(RevMob.ADTYPE.FULLSCREEN)) && (fullscreen != null)) {           
            AdsController.revmobCached=true;
        }
    }
    
    public void AdDidFail(string revMobAdType)
    {
        Debug.Log(">>> AdDidFail: " + revMobAdType);
        if ((revMobAdType.Equals(RevMob.ADTYPE.BANNER)) && (customBanner != null)) {
            askCreatedRevMobBanner=true;
        }
        if ((revMobAdType.Equals(RevMob.ADTYPE.FULLSCREEN)) && (fullscreen != null)) {
            askCreatedRevMobInter=true;
        }
    }
    
    public void AdDisplayed(string revMobAdType)
    {
        Debug.Log(">>> AdDisplayed: " + revMobAdType);
    }
    
    public void UserClickedInTheAd(string revMobAdType)
    {
        Debug.Log(">>> AdClicked: " + revMobAdType);
        if ((revMobAdType.Equals(RevMob.ADTYPE.BANNER)) && (customBanner != null)) {
            askCreatedRevMobBanner=true;
        }
        if ((revMobAdType.Equals(RevMob.ADTYPE.FULLSCREEN)) && (fullscreen != null)) {
            askCreatedRevMobInter=true;
        }
    }
    
    public void UserClosedTheAd(string revMobAdType)
    {
        Debug.Log(">>> AdClosed: " + revMobAdType);
        if ((revMobAdType.Equals(RevMob.ADTYPE.BANNER)) && (customBanner != null)) {
            askCreatedRevMobBanner=true;
        }
        if ((revMobAdType.Equals(RevMob.ADTYPE.FULLSCREEN)) && (fullscreen != null)) {
            askCreatedRevMobInter=true;
        }
    }
    
    public void VideoLoaded()
    {
        Debug.Log(">>> VideoLoaded");
    }
    
    public void VideoNotCompletelyLoaded()
    {
        Debug.Log(">>> VideoNotCompletelyLoaded");
    }
    
    public void VideoStarted()
    {
        Debug.Log(">>> VideoStarted");
    }
    
    public void VideoFinished()
    {
        Debug.Log(">>> VideoFinished");
    }
    
    public void RewardedVideoLoaded()
    {
        Debug.Log(">>> RewardedVideoLoaded");
    }
    
    public void RewardedVideoNotCompletelyLoaded()
    {
        Debug.Log(">>> RewardedVideoNotCompletelyLoaded");
    }
    
    public void RewardedVideoStarted()
    {
        Debug.Log(">>> RewardedVideoStarted");
    }
    
    public void RewardedVideoFinished()
    {
        Debug.Log(">>> RewardedVideoFinished");
    }
    
    public void RewardedVideoCompleted()
    {
        Debug.Log(">>> RewardedVideoCompleted");
    }
    
    public void RewardedPreRollDisplayed()
    {
        Debug.Log(">>> RewardedPreRollDisplayed");
    }
}
