/*
 * Bridges Unity to the Android activity for ads, analytics logs, clipboard, sharing and messenger
 * login. Each call gets the current activity from com.unity3d.player.UnityPlayer through
 * AndroidJavaClass. isShowAd gates nearly every call: Awake sets it false, Start keeps it false on
 * any platform other than Android, and Start sends the init call only if it is true at that
 * moment. showReward stores a callback and an ad type, and onRewardAd runs that callback, records
 * the ecpm value and may follow with an interstitial. Json_AcToken passes the login tokens to
 * HttpManager, and bindSuccess reports the result.
 */
using LitJson;
using UnityEngine;

public class UAndAManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; DontDestroyOnLoad keeps this component's object across scene loads.
    /// </summary>
    public static UAndAManager Instance;

    /// <summary>
    /// Holds the callback from the latest showReward; a later showReward replaces it before
    /// onRewardAd runs it.
    /// </summary>
    private UnityEngine.Events.UnityAction callBack;
    public bool isShowAd;

    /// <summary>
    /// Ad kind from showReward, read by getAdToast to pick its message.
    /// </summary>
    private int adType = -1;
    void Awake()
    {
       isShowAd = false;
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // The AndroidJavaClass calls below only work on Android, so the flag is forced off and
        // every gated call returns early.
        if (Application.platform != RuntimePlatform.Android)
        {
            isShowAd = false;
        }

        if (isShowAd)
        {
            UnityToAndroid("initYMBusinessService");
        }
    }


    ///广告相关
    public bool isRewardReady()
    {
        // Returns false without any Java call when the bridge is off.
        if (!isShowAd) return false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Call<bool> invokes the activity's instance method rewardVideoReady and returns
                // its result.
                return jo.Call<bool>("rewardVideoReady");
            }
        }

    }

    /// <summary>
    /// Each adType from 1 to 5 picks its own message; any other value, including the -1 default,
    /// keeps the generic one. Example: showReward(2, f) sets adType to 2 before this runs, so the
    /// second special message goes to the Android side.
    /// </summary>
    string getAdToast() {
        string toast = "观看完整视频可获得更多奖励哦！";
        if (adType == 1)
        {
            toast = "看完整视频可领取大量钞票";
        }
        if (adType == 2)
        {
            toast = "看完整视频可自动服务10分钟";
        }
        if (adType == 3) {
            toast = "看完整视频可一次揽客15个客人";
        }
        if (adType == 4)
        {
            toast = "看完整视频可获得特殊奖励";
        }
        if (adType == 5) {
            toast = "观看完整视频可获得客人留下的礼物";

        }
        return toast;
    }
    public void showReward(int type = -1,UnityEngine.Events.UnityAction fun = null)
    {

        // With the bridge off, the reward is granted at once: the callback runs and the same
        // RequestCheckFinishTask(17, 1, -1) call made before a real ad is sent.
        if (!isShowAd) {
            if (fun != null)
            {
                fun();
            }

            HttpManager.Instance.RequestCheckFinishTask(17, 1, -1);
            return;
        } 
    
        // Stored before the readiness check; onRewardAd runs it, not this method.
        callBack = fun;
        if (isRewardReady())
        {
            // Counts ads started; onRewardAd resets the count once it reaches 3.
            PlayerInfo.Instance.showRewardNum += 1;
            HttpManager.Instance.RequestCheckFinishTask(17, 1, -1);

            // Set before getAdToast so the message matches this request.
            adType = type;
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {             
                    
                    string toast = getAdToast();
                

                    // CallStatic invokes a static Java method on the activity's class, unlike the
                    // instance Call used by the readiness checks.
                    jo.CallStatic("showRewardVideo", toast);
                }
            }
        }
        else
        {
            UIHelper.ShowTips("抱歉,暂无广告,请10秒后重试");
       
        }


    }

    public bool isFullReady()
    {
        if (!isShowAd) return false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("fullAdReady");
            }
        }

    }

    public void showFull()
    {
        if (!isShowAd) return;
        if (isFullReady())
        {
            // UnityToAndroid checks isShowAd again, then calls the named method on the activity
            // with no arguments.
            UnityToAndroid("showFullAd");
        }
        else
        {
            UIHelper.ShowTips("抱歉,暂无广告,请10秒后重试");
        }

    }


    public bool isInterstitialReady()
    {
        if (!isShowAd) return false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("interstitialReady");
            }
        }

    }
    //插屏广告
    public void showInterstitial()
    {
        if (!isShowAd) return;
        if (isInterstitialReady())
        {
            UnityToAndroid("showInterstitial");
        }
        else
        {
            UIHelper.ShowTips("抱歉,暂无广告,请10秒后重试");
        }
    }



    //banner广告
    public void loadBanner()
    {
        // The banner, splash and native calls skip any readiness check and rely only on the
        // isShowAd check inside UnityToAndroid.
        UnityToAndroid("loadBanner");
    }
    public void showBanner()
    {
        UnityToAndroid("showBanner");
    }
    public void refreshBanner()
    {
        UnityToAndroid("refreshBanner");
    }
    public void hideBanner()
    {
        UnityToAndroid("hideBanner");
    }

    public void showSplash()
    {
        UnityToAndroid("showSplash");
    }

    //信息流广告
    public void loadNative()
    {
        UnityToAndroid("loadNative");
    }
    public void showNative()
    {
        UnityToAndroid("showNative");
    }
    public void hiddenNative()
    {
        UnityToAndroid("hiddenNative");
    }
    public void closeNative()
    {
        UnityToAndroid("closeNativeView");
    }

    //奖励广告返回
    public void onRewardAd(string ecpm)
    {

        // The callback runs first, whether or not an ecpm value arrived.
        if (callBack != null)
        {
            callBack();
        }
        HttpManager.Instance.RequestCheckFinishTask(27, 1, -1);
        // An empty ecpm skips the history update, the server report and the interstitial chain.
        if (ecpm != ""){
        // Keeps at most the 10 latest values: at 10 entries the oldest is removed before the new
        // one is added. Example: [a…j] plus k becomes [b…k].
        if (PlayerInfo.Instance.ecpmList.Count == 10)
        {
            PlayerInfo.Instance.ecpmList.RemoveAt(0);
        }


        // float.Parse followed by the int cast drops the fraction, so "12.9" is stored as 12; text
        // that isn't a number throws after the callback has already run.
        int ecpmValue =(int)float.Parse(ecpm, System.Globalization.CultureInfo.InvariantCulture);
        PlayerInfo.Instance.ecpmList.Add(ecpmValue);
            HttpManager.Instance.RequestUserEcpm();
      

            // Example: the third showReward raises showRewardNum to 3; when that ad's reply comes
            // with an ecpm, the count drops to 0 and an interstitial is shown if one is ready.
            if (PlayerInfo.Instance.showRewardNum >= 3)
            {
                PlayerInfo.Instance.showRewardNum = 0;
                if (isInterstitialReady()) {
                    showInterstitial();
                }
                  
            }
        }

    }


    public void setBiLog(string s1, string s2)
    {
        if (!isShowAd) return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // BILog is called as an instance method, while setBiLog2 uses a static call for
                // BILog2.
                jo.Call("BILog", s1, s2);
            }
        }
    }

    public void setBiLog2(string s1, string s2, string s3)
    {
        if (!isShowAd) return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("BILog2", s1, s2, s3);
            }
        }
    }

    ///剪贴板操作
    public void copyText(string txt)
    {
        if (!isShowAd) return;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("copyText", txt);
            }
        }
    }

    /// <summary>
    /// Returns false when the bridge is off, whether or not the app is installed.
    /// </summary>
    public bool isWXAppInstalled()
    {
        if (!isShowAd) return false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<bool>("isWXAppInstalled");
            }
        }

    }


    ///微信登录相关函数
    public void wxLogin()
    {
        // Login and sharing are gated by the same isShowAd flag as the ads.
        if (!isShowAd) return;

        UnityToAndroid("wxLogin");
    }

    public void shareImage(string path)
    {
        if (!isShowAd) return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("shareImage", path);
            }
        }
    }

    public void shareText(string txt)
    {
        if (!isShowAd) return;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("shareText", txt);
            }
        }
    }
    /// <summary>
    /// The reply must contain openid, access_token and unionid; all three go to RequestUserInfo,
    /// and only the first and last are logged.
    /// </summary>
    public void Json_AcToken(string str)
    {
        JsonData jsonList = JsonMapper.ToObject(str);
        string openid = jsonList["openid"].ToString();
        string access_token = jsonList["access_token"].ToString();

        string unionid = jsonList["unionid"].ToString();
        Debug.Log("openid为：" + openid + " unionid为: " + unionid);


        // bindSuccess is passed as the callback for a successful request.
        HttpManager.Instance.RequestUserInfo(openid,unionid,access_token, bindSuccess);

    }

    private void bindSuccess(string jsonStr) {
        JsonData jsonList = JsonMapper.ToObject(jsonStr);
        // The tip is followed by a wx_bind notification that other code can react to.
        UIHelper.ShowTips("微信绑定成功!");
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.wx_bind);
    }


    //实名判断
    public void checkReally(string str) {
        // Stores the raw string in PlayerInfo without parsing it.
        PlayerInfo.Instance.reallyData = str;
    }


    /// <summary>
    /// Every no-argument bridge call goes through here; the flag is logged even when the call then
    /// returns early.
    /// </summary>
    public void UnityToAndroid(string funcName, params string[] parms)
    {
        Debug.Log("----------------" + isShowAd);
        if (!isShowAd) return;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
             
                // Calling with only a name invokes a Java method that takes no arguments.
                jo.Call(funcName);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
