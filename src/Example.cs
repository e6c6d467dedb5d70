/*
 * Loads and shows rewarded video ads through the ad SDK and, when a view is verified, pays out
 * whichever reward the static ProcessControl selects. Callers set ProcessControl and its matching
 * static target, such as nowUIGG or rewardMoreItem, then call ShowRewardAd on the _example
 * singleton. Awake starts the first load. The load listener stores the ad in rewardAd01 and the
 * cached callback marks it downloaded. Closing the ad clears rewardAd01 and requests the next one,
 * so the class holds at most one reward ad at a time. Each callback writes its status to the
 * information text.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;
public sealed class Example : MonoBehaviour
{
    [SerializeField]
    private Text information;
    private AndroidJavaObject mBannerAd;
    private AndroidJavaObject mIntersititialAd;
    /// <summary>
    /// Android activity, filled on first use by GetNativeAdManager or GetActivity and reused
    /// afterwards.
    /// </summary>
    private AndroidJavaObject activity = null;
    /// <summary>
    /// _ProcessControl picks the payout branch in OnRewardVerify; _ProcessControlDetail is a
    /// readable label that the setter keeps in step.
    /// </summary>
    private static int _ProcessControl = 0;
    private static string _ProcessControlDetail = "";
    /// <summary>
    /// Setting the value also refreshes the label: values 1–7 get a fixed label, and any other
    /// value, e.g. 9, is stored as its own text "9".
    /// </summary>
    public static int ProcessControl { get { return _ProcessControl; }
        set { _ProcessControl = value;
            switch (_ProcessControl)
            {
                case 1:
                    _ProcessControlDetail = "复活激励视频";
                    break;
                case 2:
                    _ProcessControlDetail = "三倍奖励激励视频";
                    break;
                case 3:
                    _ProcessControlDetail = "普通模式复活";
                    break;
                case 4:
                    _ProcessControlDetail = "抽奖给宝宝";
                    break;
                case 5:
                    _ProcessControlDetail = "过关得宝宝";
                    break;
                case 6:
                    _ProcessControlDetail = "抽奖界面合成";
                    break;
                case 7:
                    _ProcessControlDetail = "看广告获得3被签到奖励";
                    break;
                default:
                    _ProcessControlDetail = _ProcessControl.ToString();
                    break;
            }
        }
    }
    private InputField inputX;
    private InputField inputY;
    private InputField screenOrientation;

    private ByteDance.Union.AdNative adNative;
    private ByteDance.Union.RewardVideoAd rewardAd01;
    private ByteDance.Union.RewardVideoAd rewardAd02;
    
    private ByteDance.Union.FullScreenVideoAd fullScreenVideoAd;
    
    private ByteDance.Union.NativeAd bannerAd;
    private ByteDance.Union.BUSplashAd splashAd;
    private ByteDance.Union.BUExpressSplashAd expressSplashAd;
    private ByteDance.Union.NativeAd feedAd;
    private ByteDance.Union.NativeAd intersititialAd;

    public static Example _example;//public是为了 让其他脚本可以访问

    /// <summary>
    /// OnRewardVerify calls into these statics. Each ProcessControl branch reads only its own
    /// field, so that field must be set before the ad is shown.
    /// </summary>
    public static GameObject nowUIGG;//正在工作的广告界面
    public static RewardMoreItem rewardMoreItem;//抽卡给宝宝
    public static BugLuckyController bugLuckyController;//过关给宝宝

    public static BugCard bugCard;
    public static HeChengDetailController heChengDetailController;
    public static DailySignController dailySignController;

    /// <summary>
    /// Starts the first ad load at startup; every later load is triggered from OnAdClose.
    /// </summary>
    void Awake()
    {
        if (_example == null)//单例模式
        {
            _example = this;
        }
        else
        {
            Destroy(this);
        }
        LoadRewardAd();
    }

    /// <summary>
    /// The same slot id goes into the ad request and into both Android log calls.
    /// </summary>
    private const string slotID = "YOUR_REWARD_SLOT_ID";

    //点击广告
    private static void SendAdClickLog()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("sendAdClickLog","reward_video_vertical" , slotID);
    }

    //显示广告
    private static void SendAdShowLog()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("sendAdShowLog", "reward_video_vertical", slotID);
    }

    /// <summary>
    /// Creates the native ad loader on first access and reuses it afterwards; the permission
    /// request runs on every access, not only the first.
    /// </summary>
    private ByteDance.Union.AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = ByteDance.Union.SDK.CreateAdNative();
            }
            ByteDance.Union.SDK.RequestPermissionIfNecessary();
            return adNative;
        }
    }


    /// <summary>
    /// Returns early while an ad is still held, so repeated calls don't issue a second request; the
    /// result arrives later through RewardVideoAdListener.
    /// </summary>
    public void LoadRewardAd()
    {
        if (rewardAd01 != null) {
            Debug.Log("广告已经加载");
            information.text = "广告已经加载";
            return;
        }
        ByteDance.Union.AdSlot adSlot = new ByteDance.Union.AdSlot.Builder()
            .SetCodeId(slotID)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(1080, 1920)
            .SetRewardName("复活") // 奖励的名称
            .SetRewardAmount(1)  // 奖励的数量
            .SetUserID("user123")// 用户id,必传参数
            .SetMediaExtra("media_extra") //附加参数，可选
            .SetOrientation(AdOrientation.Horizontal) // 必填参数，期望视频的播放方向
            .Build();
        AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
    }

    /// <summary>
    /// Handles load results. On success it attaches the interaction and download listeners and
    /// stores the ad. On error only the status text changes, so rewardAd01 stays null and
    /// ShowRewardAd shows the network notice.
    /// </summary>
    class RewardVideoAdListener : IRewardVideoAdListener
    {
        private Example example;

        public RewardVideoAdListener(Example example)
        {
            this.example = example;
        }

        public void OnError(int code, string message)
        {
            Debug.Log("OnRewardError: " + message);
            example.information.text = "OnRewardError: " + message;
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            example.information.text = "OnRewardVideoAdLoad";
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            // 下载类广告设置监听
            ad.SetDownloadListener(new AppDownloadListener(example));
            example.rewardAd01 = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        /// <summary>
        /// Marks the held ad ready; ShowRewardAd will not play it until this has run.
        /// </summary>
        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");
            example.information.text = "OnRewardVideoCached";
            if (example.rewardAd01 != null)
            {
                example.rewardAd01.IsDownloaded = true;
            }
        }
    }

    /// <summary>
    /// Follows the same load flow as RewardVideoAdListener, except that its cached callback leaves
    /// IsDownloaded unchanged.
    /// </summary>
    class ExpressRewardVideoAdListener : IRewardVideoAdListener
    {
        private Example example;

        public ExpressRewardVideoAdListener(Example example)
        {
            this.example = example;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnRewardError: " + message);
            example.information.text = "OnRewardError: " + message;
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            example.information.text = "OnRewardVideoAdLoad";
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            // 下载类广告设置监听
            ad.SetDownloadListener(new AppDownloadListener(example));
            example.rewardAd01 = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnExpressRewardVideoCached");
            example.information.text = "OnExpressRewardVideoCached";
        }
    }

    /// <summary>
    /// Handles playback events of a loaded ad: show and bar click send the Android log calls, close
    /// triggers the reload, and verify pays the reward.
    /// </summary>
    class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private Example example;

        public RewardAdInteractionListener(Example example)
        {
            this.example = example;
        }

        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");
            example.information.text = "rewardVideoAd show";
            SendAdShowLog();
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
            example.information.text = "rewardVideoAd bar click";
            SendAdClickLog();
        }

        /// <summary>
        /// rewardAd01 has to be cleared before the reload, because LoadRewardAd stops at its
        /// "already loaded" check while the field is set.
        /// </summary>
        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            example.information.text = "rewardVideoAd close";
            example.rewardAd01 = null;
            example.LoadRewardAd();
        }

        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
            example.information.text = "rewardVideoAd complete";
        }

        public void OnVideoError()
        {
            Debug.LogError("rewardVideoAd error");
            example.information.text = "rewardVideoAd error";
        }

        /// <summary>
        /// The payout follows ProcessControl as it stands at verify time, not at show time; a value
        /// outside 1–7 pays nothing.
        /// </summary>
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                " name:" + rewardName);
            example.information.text = "verify:" + rewardVerify + " amount:" + rewardAmount +
               " name:" + rewardName;
            // An unverified view (skipped, or refused by the server) earns nothing.
            if (!rewardVerify) return;

            //视频奖励
            //脚本控制兑换类型
            switch (ProcessControl)
            {
                case 1://复活激励视频
                    UIGameOver._UIGameOver.Jixugame_Guanggao();
                    break;
                case 2://三倍奖励激励视频
                    UIGameOver._UIGameOver.GGX3_Guanggao();
                    break;
                case 3://普通模式复活
                    // Reads the UIGG component from the ad panel stored in nowUIGG.
                    nowUIGG.GetComponent<UIGG>().JieshouGG();
                    break;
                case 4://抽奖给宝宝
                    rewardMoreItem.GGTakenReward();
                    break;
                case 5://过关得宝宝
                    // Passes the stored bugCard to the level-clear controller.
                    bugLuckyController.GG_Getbug(bugCard);
                    break;
                case 6://抽奖界面合成
                    heChengDetailController.TakeReward();
                    //只针对安卓平台
                    if (RuntimePlatform.Android == Application.platform)
                    {
                        Umeng.Analytics.Event("hecheng_001");
                    }
                    break;
                case 7://看广告获得3被签到奖励
                    // Passes 3, matching the triple sign-in reward named in the label for value 7.
                    dailySignController.TakeReward(3);
                    //只针对安卓平台
                    if (RuntimePlatform.Android == Application.platform)
                    {
                        Umeng.Analytics.Event("qiandao_001");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Reports the download and install progress of app-download ads through the status text only;
    /// the byte counts and names it receives are not read.
    /// </summary>
    class AppDownloadListener : IAppDownloadListener
    {
        private Example example;

        public AppDownloadListener(Example example)
        {
            this.example = example;
        }

        public void OnIdle()
        {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载中，点击下载区域暂停");
            example.information.text = "下载中，点击下载区域暂停";
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
            example.information.text = "下载暂停，点击下载区域继续";
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
            example.information.text = "下载失败，点击下载区域重新下载";
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
            example.information.text = "下载完成，点击下载区域重新下载";
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
            example.information.text = "安装完成，点击下载区域打开";
        }
    }

    /// <summary>
    /// Refuses in two cases. No ad held, because loading failed or is still pending, shows the
    /// network notice. An ad held but not yet cached shows the downloading notice. Only a cached ad
    /// plays.
    /// </summary>
    public void ShowRewardAd()
    {
        if (rewardAd01 == null)
        {
            BannerTips.Show("您的网络连接异常,无法加载广告!");
            information.text = "请先加载广告";
            return;
        }
        if (rewardAd01.IsDownloaded)
        {
            rewardAd01.ShowRewardVideoAd();
        }
        else
        {
            BannerTips.Show("广告正在下载中,请稍后再试!");
        }
    }

    private AndroidJavaObject mNativeAdManager = null;
    /// <summary>
    /// Later calls return the cached Java manager. The first call also fills activity if it is
    /// empty, then asks the Java class for its static manager instance.
    /// </summary>
    public AndroidJavaObject GetNativeAdManager()
    {
        if (mNativeAdManager != null)
        {
            return mNativeAdManager;
        }
        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        AndroidJavaClass jcAdManagerHolder = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
        mNativeAdManager = jcAdManagerHolder.CallStatic<AndroidJavaObject>("getNativeAdManager");
        return mNativeAdManager;
    }

    AndroidJavaObject mSplashAdManager = null;
    /// <summary>
    /// Same lazy caching as GetNativeAdManager, but it leaves activity untouched.
    /// </summary>
    public AndroidJavaObject GetSplashAdManager()
    {
        if (mSplashAdManager != null)
        {
            return mSplashAdManager;
        }

        AndroidJavaClass jcAdManagerHolder = new AndroidJavaClass("com.bytedance.android.SplashAdManager");
        mSplashAdManager = jcAdManagerHolder.CallStatic<AndroidJavaObject>("getSplashAdManager");
        return mSplashAdManager;
    }

    public AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    ExpressAd mExpressFeedad;
    ExpressAd mExpressBannerAd;
    ExpressAd mExpressInterstitialAd;
    /// <summary>
    /// Drops every ad reference. Only the three express ads are also destroyed by handle through
    /// NativeAdManager; the rest are just set to null. Because rewardAd01 is cleared, the next
    /// LoadRewardAd requests a fresh ad.
    /// </summary>
    public void DisposeAds()
    {
        if (rewardAd01 != null)
        {
            rewardAd01 = null;
        }
        if (fullScreenVideoAd != null)
        {
            fullScreenVideoAd = null;
        }

        if (mBannerAd != null)
        {
            mBannerAd = null;
        }
        if (mIntersititialAd != null)
        {
            mIntersititialAd = null;
        }

        if (mExpressFeedad != null)
        {
            NativeAdManager.Instance().DestoryExpressAd(mExpressFeedad.handle);
            mExpressFeedad = null;
        }

        if (mExpressBannerAd != null)
        {
            NativeAdManager.Instance().DestoryExpressAd(mExpressBannerAd.handle);
            mExpressBannerAd = null;
        }

        if (mExpressInterstitialAd != null)
        {
            NativeAdManager.Instance().DestoryExpressAd(mExpressInterstitialAd.handle);
            mExpressInterstitialAd = null;
        }

        if (splashAd != null)
        {
            splashAd = null;
        }
    }
}
