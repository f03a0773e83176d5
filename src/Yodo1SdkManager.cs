using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yodo1Ads;
using Yodo1JSON;
using Yodo1Unity;

public class Yodo1SdkManager : MonoBehaviour
{
    public static Yodo1SdkManager Instance;

    private System.Action<Yodo1AdvertState> VideoDelegate;
    private System.Action<Yodo1AdvertState> InterstitialDelegate;
    private System.Action<bool, string, string> PayDelegate;
    private System.Action<bool, Yodo1U3dProductData> RestorePurchasesCallback;
    public System.Action HidePopupCallback;

    // yodo1
    private string Yodo1_APP_KEY = "YOUR_APP_KEY";
    private string GameRegionCode = string.Empty;
    private Yodo1U3dConstants.PayType m_payType;
    private Yodo1U3dUser gameUser;
    [SerializeField]
    private YSMData ysmData = default;

    public readonly System.DateTime TimeStamp = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    public Yodo1U3dConstants.PayType PayType { get { return m_payType; } set { m_payType = value; } }
    public Dictionary<string, Yodo1U3dProductData> yodo1ProductsList = new Dictionary<string, Yodo1U3dProductData>();

    public static bool IsForceExit = false;  // 强制退出游戏
    private static string ForceExitMsg = string.Empty;  // 强制退出理由

    public static string CHANNEL_GOOGLE = "GooglePlay";

    public static long lastTime;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this);
        Initialize();
    }

    private void Initialize()
    {
#if UNITY_IOS
        Yodo1_APP_KEY = ysmData.IOS_APP_KEY;
        GameRegionCode = ysmData.IOS_REGION_CODE;
#else
        Yodo1_APP_KEY = ysmData.ANDROID_APP_KEY;
        GameRegionCode = ysmData.ANDROID_REGION_CODE;
#endif
        // yodo1
        string code = Yodo1U3dUtils.GetPublishChannelCode();
        Debug.Log(" yodo1 code " + code);
        if (code == CHANNEL_GOOGLE)
        {
            Yodo1U3dSDK.ShowUserPrivateInfoUI(Yodo1_APP_KEY, (bool isConsent, bool isChild, int age) =>
            {
                //*非儿童产品，传递isChild值
                Yodo1U3dAds.SetTagForUnderAgeOfConsent(isChild);

                //*儿童产品，传递isConsent值
                Yodo1U3dAds.SetUserConsent(isConsent);

                InitSDK();
            });
        }
        else
        {
            InitSDK();
        }
    }

    private void InitSDK()
    {
        // yodo1
        Yodo1U3dSDK.InitWithConfig(new Yodo1U3dInitConfig()
        {
            GameType = Yodo1U3dConstants.GameType.OFFLINE,
            AppKey = Yodo1_APP_KEY,
            RegionCode = GameRegionCode,
        });

        // yodo1
        Yodo1U3dAds.SetDoNotSell(false);
        Yodo1U3dAds.InitializeSdk();
        Yodo1U3dAdsSDK.setRewardVideoDelegate(RewardVideoDelegate);
        Yodo1U3dAdsSDK.setInterstitialAdDelegate(InterstitialAdDelegate);

        // yodo1
        Yodo1U3dAccount.SetLoginDelegate(LoginDelegate);
        Yodo1U3dAccount.SetLogoutDelegate(LogoutDelegate);

        QueryTermsAndPrivacy();
    }

    private void Update()
    {
        // yodo1
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Yodo1U3dUtils.exit(this, exitCallback);
        }
    }

    public bool VideoIsReady()
    {
        return Yodo1U3dAds.VideoIsReady();
    }

    public void ShowAdVideo(System.Action<Yodo1AdvertState> _videoDelegate)
    {
        VideoDelegate = null;
        VideoDelegate = _videoDelegate;
        if (Yodo1U3dAds.VideoIsReady())
        {
            Yodo1U3dAds.ShowVideo();
        }
        else
        {
            ShowNoAds();
            InvokeVideoDelegate(Yodo1AdvertState.NOADVERT);
        }
    }

    public void ShowAdInterstitial(System.Action<Yodo1AdvertState> _interstitialDelegate)
    {
        InterstitialDelegate = null;
        InterstitialDelegate = _interstitialDelegate;
        Yodo1U3dAds.ShowInterstitial();
    }

    public void ShowNoAds()
    {
        Yodo1SdkManagerDebug.Log("没有广告！请在这里填充展示你的游戏没有广告的提示弹窗");
        Yodo1U3dUtils.ShowAlert("提示", "暂无广告！", "确定", string.Empty, string.Empty, this, AlertNoAds);
    }

    private void AlertNoAds(string _msg)
    {

    }

    // 激励视频
    private void RewardVideoDelegate(Yodo1U3dAdsConstants.AdEvent adEvent, string error)
    {
        switch (adEvent)
        {
            case Yodo1U3dAdsConstants.AdEvent.AdEventFinish:
                InvokeVideoDelegate(Yodo1AdvertState.SUCCESSFUL);
                break;
            case Yodo1U3dAdsConstants.AdEvent.AdEventClick:
            case Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess:
                break;
            case Yodo1U3dAdsConstants.AdEvent.AdEventClose:
            case Yodo1U3dAdsConstants.AdEvent.AdEventShowFail:
                InvokeVideoDelegate(Yodo1AdvertState.FAIL);
                break;
            default:
                InvokeVideoDelegate(Yodo1AdvertState.FAIL);
                break;
        }
    }

    // 插屏广告
    private void InterstitialAdDelegate(Yodo1U3dAdsConstants.AdEvent adEvent, string error)
    {
        switch (adEvent)
        {
            case Yodo1U3dAdsConstants.AdEvent.AdEventFinish:
            case Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess:
                InvokeInterstitialDelegate(Yodo1AdvertState.SUCCESSFUL);
                break;
            case Yodo1U3dAdsConstants.AdEvent.AdEventClose:
            case Yodo1U3dAdsConstants.AdEvent.AdEventClick:
            case Yodo1U3dAdsConstants.AdEvent.AdEventShowFail:
                break;
            default:
                InvokeInterstitialDelegate(Yodo1AdvertState.FAIL);
                break;
        }
    }

    private void InvokeVideoDelegate(Yodo1AdvertState _state)
    {
        if (VideoDelegate != null)
        {
            Debug.Log("MoMo Log Yodo1SDK InvokeVideoDelegate");
            VideoDelegate(_state);
        }
        else
        {
            Debug.LogError("VideoDelegate is null");
        }
        VideoDelegate = null;
    }

    private void InvokeInterstitialDelegate(Yodo1AdvertState _state)
    {
        if (InterstitialDelegate != null)
        {
            Debug.Log("MoMo Log Yodo1SDK InvokeInterstitialDelegate");
            InterstitialDelegate(_state);
        }
        else
        {
            Debug.LogError("InterstitialDelegate is null");
        }
        InterstitialDelegate = null;
    }

    public void AnalyticsData(string key, string value = "1")
    {
        // yodo1
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("default", value);

        Yodo1U3dAnalytics.customEvent(key, properties);
    }

    public void SwrveAnalyticsData(string eventID, Dictionary<string, string> value = null)
    {
        // yodo1
        Yodo1U3dAnalytics.customEventSwrve(eventID, value);
    }

    public void SwrveUserAnalyticsData(Dictionary<string, string> value)
    {
        // yodo1
        Yodo1U3dAnalytics.UserUpdateSwrve(value);
    }

    public void AppsflyerUserAnalyticsData(string eventID, string value = "1")
    {
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("default", value);

        // yodo1
        Yodo1U3dAnalytics.customEventAppsflyer(eventID, properties);
    }

    public string GetOnlineString(string _key, string _defaultValue, string _editorDefaultValue = "")
    {
        return Yodo1U3dUtils.StringParams(_key, _defaultValue);
    }

    public bool GetOnlineBool(string _key, bool _defaultValue, bool _editorDefaultValue = false)
    {
        return Yodo1U3dUtils.BoolParams(_key, _defaultValue);
    }

    /// <summary>
    /// 推送
    /// </summary>
    /// <param name="_key"></param> 指定的Key
    /// <param name="_id"></param> 推送的ID
    /// <param name="time"></param> 推送间隔时间
    public void PushNotification(string _key, int _id, long time, string title, string _msg)
    {
        Yodo1LocalPushNotification.PushNotification(_key, _id, time, title, _msg);
    }

    public void CanclePushNotification(string _key, int _id)
    {
        Yodo1LocalPushNotification.CancelNotification(_key, _id);
    }

    // 登录回调
    private void LoginDelegate(Yodo1U3dConstants.AccountEvent accountEvent, Yodo1U3dUser user)
    {
        Debug.Log("login");
        if (accountEvent == Yodo1U3dConstants.AccountEvent.Success)
        {
            Debug.Log("[yodo1-games-sdk] login success, " + (user != null ? user.toJson() : "null"));
            if (user != null)
            {
                gameUser = user;
                Yodo1U3dAccount.SubmitUser(gameUser);
                Yodo1U3dImpubicProtect.IndentifyUser(gameUser.UserId, IndentifyUserDelegate);

                SetTermsPolicySplashActive(false);//设置隐私界面关闭
                Debug.LogWarning("momo0000000001 LoginDelegate");
            }
            else
            {
                Debug.Log("[yodo1-games-sdk] user data disorder");
                Yodo1U3dUtils.ShowAlert("提示", "用户数据异常，请重新登录", "确定", string.Empty, string.Empty, this, AlertLoginFailDelegate);
            }
        }
        else
        {
            Debug.Log("[yodo1-games-sdk] login failed");
            Yodo1U3dUtils.ShowAlert("提示", "登录失败，请重新登录", "确定", string.Empty, string.Empty, this, AlertLoginFailDelegate);
        }
    }

    public void PleaseReadPolicy()
    {
        Yodo1U3dUtils.ShowAlert("提示", "请阅读用户协议和隐私政策", "确定", string.Empty, string.Empty, this, AlertPleaseReadPolicy);
    }

    private void AlertPleaseReadPolicy(string _msg)
    {

    }

    //用户登出
    private void LogoutDelegate(Yodo1U3dConstants.AccountEvent accountEvent)
    {
        if (accountEvent == Yodo1U3dConstants.AccountEvent.Success)
        {
            Debug.Log("[yodo1-games-sdk] Logout success");
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            }
        }
        else if (accountEvent == Yodo1U3dConstants.AccountEvent.Fail)
        {
            Yodo1U3dUtils.ShowAlert("提示", "注销失败，请重新尝试", "确定", string.Empty, string.Empty, this, null);
        }
    }

    // 登录失败回调
    private void AlertLoginFailDelegate(string _msg)
    {
    }

    // 用户防沉迷回调
    private void IndentifyUserDelegate(int reslutCode, Yodo1U3dImpubicProtect.Indentify indentify, Yodo1U3dImpubicProtect.VerifiedStatus verifiedStatus, int age)
    {
        Debug.Log(string.Format("[yodo1-games-sdk] IndentifyUserDelegate, reslutCode:{0}, indentify:{1}, verifiedStatus:{2},age:{3}", reslutCode, indentify.ToString(), verifiedStatus.ToString(), age));

        UserAge = age;
        Yodo1U3dImpubicProtect.CreateImpubicProtectSystem(age, (int resultCode, string msg) =>
        {
            //已经完成认证，该代码片段不可缺少
            if (reslutCode == 1)
            {
                QueryRemainingTime();
                Yodo1U3dImpubicProtect.StartPlaytimeKeeper(ConsumePlaytimeDelegate, PlaytimeOverDelegate, null);
            }

        });

        if (reslutCode == 1)
        {
            //认证成功：继续游戏
            Yodo1U3dSDK.SetTagForUnderAgeOfConsent(true);
            Invoke("GameContinue", 1);
        }
        else if (verifiedStatus == Yodo1U3dImpubicProtect.VerifiedStatus.ForceExitGame)
        {
            //认证失败：强制退出游戏
            Debug.Log("[yodo1-games-sdk] 需要停止游戏...");
            ForceExitMsg = "认证失败，退出游戏...";
            IsForceExit = true;
            Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定", string.Empty, string.Empty, this, AlertExitGameDelegate);
        }
        else if (verifiedStatus == Yodo1U3dImpubicProtect.VerifiedStatus.ResumeGame)
        {
            //认证失败：恢复游戏
            Debug.Log("[yodo1-games-sdk] 继续游戏...");
            GameContinue();
        }
    }

    private void AlertExitGameDelegate(string _msg)
    {
        Yodo1U3dUtils.exit(Instance, exitCallback);
    }

    public static bool oldUser
    {
        get => GetOldUserValue() == 1;
        set
        {
            if (value)
                SetOldUserValue(1);
            else
                SetOldUserValue(0);
        }
    }
    private const string OLD_USER = "YODO1_COM_LEAPDAY_OLD_USER";
    private const int UNKNOWN_VALUE = -1;
    public static void SetOldUserValue(int value)
    {
        PlayerPrefs.SetInt(OLD_USER, value);
    }

    public static int GetOldUserValue()
    {
        return PlayerPrefs.GetInt(OLD_USER, UNKNOWN_VALUE);
    }

    public void GameContinue()
    {
        Debug.Log("==========MoMo popUpCheckAndroidPrivate Hide==========");
        if (HidePopupCallback != null)
        {
            Debug.Log("==========MoMo popUpCheckAndroidPrivate Hide==========");
            HidePopupCallback();
        }

        SetTermsPolicySplashActive(false);
    }

    // ------------------------------------------
    private bool hasBeenShow = false;
    public void QueryRemainingTime()
    {
        Yodo1U3dImpubicProtect.QueryPlayerRemainingTime((int resultCode, string msg, double remainingTime) =>
        {
            Debug.Log(string.Format("[yodo1-games-sdk] QueryPlayerRemainingTime, resultCode:{0}, msg:{1}, remainingTime:{2}", resultCode, msg, remainingTime));
        });
    }

    private void ConsumePlaytimeDelegate(long playedTime, long remainingTime)
    {
        Debug.Log(string.Format("[yodo1-games-sdk] ConsumePlaytimeDelegate, playedTime:{0}, remainingTime:{1}", playedTime, remainingTime));

        if (remainingTime < 600 && !hasBeenShow)
        {
            Yodo1U3dUtils.ShowAlert("提示", "您好，当前剩余时间已不足10分钟。", "确定", string.Empty, string.Empty, this, null);
            hasBeenShow = true;
        }
    }

    private void PlaytimeOverDelegate(int resultCode, string msg, long playedTime)
    {
        Debug.Log(string.Format("[yodo1-games-sdk] PlaytimeOverDelegate, resultCode:{0}, msg:{1}, playedTime: {2}", resultCode, msg, playedTime));
        Yodo1U3dConstants.ImpubicProtectEvent errorCode = (Yodo1U3dConstants.ImpubicProtectEvent)resultCode;
        if (errorCode == Yodo1U3dConstants.ImpubicProtectEvent.ERROR_TIME_OVER_UPPER_LIMIT)
        {
            msg = "未成年人已到最大游戏时长";
        }
        else if (errorCode == Yodo1U3dConstants.ImpubicProtectEvent.ERROR_TIME_OVER_NOGAMES_HOURS)
        {
            msg = "根据国家相关规定，每日22:00至次日8:00未成年人不可登录游戏。";
        }
        else if (errorCode == Yodo1U3dConstants.ImpubicProtectEvent.ERROR_TIME_OVER_GUEST)
        {
            msg = "游客试玩时长已到时";
        }
        ForceExitMsg = msg;

        InvokeRepeating("CheckGameState", 0.0f, 0.3f);
    }

    private void CheckGameState()
    {
        CancelInvoke("CheckGameState");
        ForceExitGameTips();
    }

    private void ForceExitGameTips()
    {
        IsForceExit = true;
        CancelInvoke("GameContinue");
        Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定", string.Empty, string.Empty, this, AlertForceExitTipsButtonDelegate);
    }

    private void AlertForceExitTipsButtonDelegate(string msg)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Yodo1U3dUtils.exit(Instance, exitCallback);
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus && IsForceExit)
        {
            Invoke("ForceExitGame", 1);
        }
        else if(!focus)
        {
            CancelInvoke("ForceExitGame");
        }
    }

    private void ForceExitGame()
    {
        Yodo1U3dUtils.ShowAlert("提示", ForceExitMsg, "确定", string.Empty, string.Empty, this, AlertExitGameDelegate);
    }

    // ------------------------------------------
    private static int UserAge;
    private void exitCallback(string msg)
    {
        Dictionary<string, object> hashtable = (Dictionary<string, object>)JSONObject.Deserialize(msg);
        string resultCode = hashtable["code"].ToString();
        Debug.Log("exitCallback, msg = " + resultCode);
        if (resultCode.Equals("1"))
        {
            Application.Quit();
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public string GetTermsLink()
    {
        string termsLink = Yodo1U3dUtilsForAndroid.getTermsLink();
#if UNITY_IOS
        termsLink = "https://www.gamepublisher.example/cn/user_agreement/";
#endif
        return termsLink;
    }

    public void Login()
    {
        Debug.LogWarning("momo login 10086======");
        if (Yodo1Channelnterface.IS_4399)
        {
            GameContinue();
        }
        else if (Yodo1Channelnterface.IS_233)
        {
            Debug.LogWarning("MCI 233 Login");
            // 233渠道使用device模式
            Yodo1U3dAccount.Login(Yodo1U3dConstants.LoginType.Device);
        }
        else
        {
            if (!NetworkReachable())
            {
                if (CompulsoryNetworking())
                {
                    Debug.LogWarning("momo0000000001");
                    Yodo1U3dUtils.ShowAlert("提示", "没有网络连接，请打开网络后重新启动游戏。", "确定", string.Empty, string.Empty, this, AlertForceEndDelegate);
                }
                else
                {
                    Debug.LogWarning("momo0000000002");
                    Yodo1U3dUser user = new Yodo1U3dUser();
                    user.PlayerId = Yodo1U3dUtils.getDeviceId();
                    Yodo1U3dAccount.SubmitUser(user);
                    GameContinue();
                }
            }
            else
            {
                isLoginActive = true;
                Debug.LogWarning("momo0000000003");
                if (Yodo1Channelnterface.IS_4399)
                {
                    Yodo1U3dAccount.Login(Yodo1U3dConstants.LoginType.Device);
                }
                else
                {
                    Yodo1U3dAccount.Login(Yodo1U3dConstants.LoginType.Channel);
                }
            }
        }
    }

    public static bool isLoginActive = false;

    public string GetPolicyLink()
    {
        string policyLink = Yodo1U3dUtilsForAndroid.getPolicyLink();
#if UNITY_IOS
        policyLink = "https://www.gamepublisher.example/cn/privacy_policy/";
#endif
        return policyLink;
    }

    public bool NetworkReachable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Error. If network connection is not present;
            return false;
        }

        return true;
    }

    public bool CompulsoryNetworking()
    {
        for (int i = 0; i < CompulsoryNetworkingArray.Length; i++)
        {
            if (Yodo1U3dUtils.GetPublishChannelCode().Equals(CompulsoryNetworkingArray[i]))
            {
                return true;
            }
        }
        return false;
    }

    private string[] CompulsoryNetworkingArray = { "OPPO", "4399" };

    private void AlertForceEndDelegate(string _msg)
    {
        Application.Quit();
    }

    private void QueryTermsAndPrivacy()
    {
        Yodo1U3dSDK.QueryUserAgreementAndPrivacyInfo((bool isUpdate, int limitAge, string termsUrl, string privacyUrl) =>
        {
            Debug.Log(string.Format("[yodo1-games-sdk] QueryUserAgreementAndPrivacyInfo, isUpdate:{0}, limitAge:{1}, termsUrl:{2}, privacyUrl:{3}", isUpdate, limitAge, termsUrl, privacyUrl));
        });
    }

    private static long GetTimeStamp()
    {
        return System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
    }

    /// <summary>
    /// 设置是否显示隐私界面
    /// </summary>
    /// <param name="active"></param> 是否激活隐私界面
    public void SetTermsPolicySplashActive(bool active)
    {
        Yodo1SdkManagerDebug.Log("请在这里添加能成隐藏用户政策和隐私协议界面的方法");
        // ======隐藏隐私界面=====
        YSMSplashManager.instance.privateLogin.SetActive(active);
        if (!active)
        {
            YSMSplashManager.instance.Loading();
        }
    }
}
