/*
 * Runs the game's server traffic as a single component that survives scene loads and is reached
 * through a static instance. Each request method looks up an endpoint by key through
 * HttpURLManager, builds a body, and hands it to HttpDriver along with a private success handler
 * and a private failure handler. Bodies travel either as a string dictionary via Request or as
 * JsonData via JsonDataRequest. Login is a chain: user lookup, registration when needed, token,
 * game info, user props, then startup and config, with a ping every 300 seconds. Prop add and cost
 * requests share one timestamp that batches them into lists, which Update flushes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LitJson;
using Pathfinding;
using DG.Tweening;

/// <summary>
/// The response handlers write results into PlayerInfo.Instance, and later requests read those
/// values back. The token saved by the token handler, for example, is sent as access_token by the
/// auth, info, ping and game-info calls.
/// </summary>
public class HttpManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can read it from their Start onward. If a second
    /// instance wakes later, it replaces the reference.
    /// </summary>
    public static HttpManager Instance;

    /// <summary>
    /// A scene reference set in the Inspector. Start reads its UILogin component, so this must be
    /// assigned before the first frame or Start throws.
    /// </summary>
    public Transform uiLogin;

    /// <summary>
    /// 添加和消耗道具的请求每2.5s添加到列表一次
    /// </summary>
    private List<JsonData> addPropRequestList = new List<JsonData>();
    /// <summary>
    /// Holds queued cost bodies the same way addPropRequestList holds add bodies.
    /// RequestCostPropList swaps in a fresh list before sending, so anything queued during a send
    /// lands in the next batch.
    /// </summary>
    private List<JsonData> costPropRequestList = new List<JsonData>();
    /// <summary>
    /// Shared by both the add and cost paths. A send on either path restarts the 2.5 s window for
    /// both. For example, a cost sent at t=10 makes a callback-less add of prop 2 at t=11 wait in
    /// the queue.
    /// </summary>
    private float lastRequestAddPropTime = 0;
    /// <summary>
    /// This is the length of the window, in seconds of Time.time, that the batching uses for both
    /// adds and costs.
    /// </summary>
    private const float REQUEST_ADD_PROP_INTERVAL = 2.5f;//请求添加道具的时间间隔

    void Awake()
    {
        // Set before any Start runs, so login code called from Start or later can use
        // HttpManager.Instance.
        HttpManager.Instance = this;
        // Passing the component makes Unity keep its whole GameObject across scene loads. The
        // queued lists and the ping chain therefore outlive scene changes.
        GameObject.DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only Android builds replace deviceID. On other platforms PlayerInfo keeps whatever
        // deviceID it already holds, and that value is later sent as userName and username during
        // login.
        if (Application.platform == RuntimePlatform.Android){
            PlayerInfo.Instance.deviceID = GetDeviceID();
        }
        // Version checking starts here, after the device ID and appVersion are filled. The UILogin
        // side may then use both values.
        uiLogin.GetComponent<UILogin>().checkVersion();
    }

    // Update is called once per frame
    void Update()
    {
        // The flush runs only once the shared window has passed. Both flush calls happen in the
        // same frame. If the add flush sends, it resets the timestamp, but the cost flush does not
        // re-check the time, so it still sends its own batch. When both lists are empty, neither
        // call touches the timestamp, and the check passes cheaply each frame.
        if (Time.time- lastRequestAddPropTime> REQUEST_ADD_PROP_INTERVAL)
        {
            RequestAddPropList();
            RequestCostPropList();
        }
    }

    /// <summary>
    /// 开始登录
    /// </summary>
    public void StartLogin(){
        // Login begins with a user lookup. Everything after it is driven by the response handlers,
        // not by this call.
        RequestUserFind();
    }

    /// <summary>
    /// Builds the device ID from the current Android activity and records the app version in
    /// PlayerInfo as a side effect. A non-empty value stored in PlayerPrefs takes priority over the
    /// activity's answer.
    /// </summary>
    private string GetDeviceID(){
        string deviceID = "";
        string savedID = "";
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                // These calls go to Java methods on the activity object, so the activity class
                // must define GetAndroidID and GetAppVersionName, or the call throws. The using
                // blocks dispose the Java references once both values are read.
                deviceID = obj.Call<string>("GetAndroidID");
                PlayerInfo.Instance.appVersion = obj.Call<string>("GetAppVersionName");
            }
        }
        
         // PlayerPrefs.GetString returns an empty string when the key is missing. In that case the
         // activity's ID stays, and any stored non-empty string replaces it.
         savedID = PlayerPrefs.GetString("restaurant_divceID");
        if (savedID != ""){
            deviceID = savedID;
        }
        Debug.Log("deviceID"+deviceID);
        return deviceID;
    }

    /// <summary>
    /// 请求版本信息
    /// </summary>
    /// <param name="callback"></param>
    public void RequestVersion(UnityAction<string> callback = null){
        Dictionary<string,string> data=new Dictionary<string,string>();
        // channelId and appId both take the same PlayerInfo.appId value, formatted as strings
        // because this body is a string dictionary.
        data["channelId"] = $"{PlayerInfo.Instance.appId}";
        data["appId"] = $"{PlayerInfo.Instance.appId}";
        string httpUrl = HttpURLManager.Instance.GetHttpURL("versionInfo");
        Debug.Log("url:" + httpUrl);
        // The caller's callback goes into HttpDriver's last argument. The local success handler
        // here only parses and logs the response.
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestVersionSuccess,RequestVersionFailed,data,10,callback);
    }
    private void RequestVersionSuccess(string jsonStr){
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestVersionSuccess:"+jsonStr);
    }
    private void RequestVersionFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestVersionFailed");
    }

    /// <summary>
    /// 请求查找用户
    /// </summary>
    public void RequestUserFind(){
        // The device ID acts as the user name. The client version sent here comes from GetDeviceID
        // on Android, so on other platforms it is whatever PlayerInfo already held.
        Dictionary<string,string> data=new Dictionary<string,string>();
        data["userName"] = PlayerInfo.Instance.deviceID;
        data["clientVersion"] = PlayerInfo.Instance.appVersion;
        
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_find");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestUserFindSuccess,RequestUserFindFailed,data,10,null);
    }
    private void RequestUserFindSuccess(string jsonStr){
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestUserFindSuccess:"+jsonStr);
        // JsonData is cast to IDictionary to test whether a key exists before reading it. An
        // error_code of "-1" switches to registration and skips the field copy and the token
        // request. Any other error_code falls through to the code below.
        if (((IDictionary)newJsonData).Contains("error_code")){
            if (newJsonData["error_code"].ToString() == "-1"){
                RequestUserRegister();
                return;
            }
        }
        // Each field is copied only when present, so a missing key leaves the earlier PlayerInfo
        // value in place.
        if (((IDictionary)newJsonData).Contains("fullName")){
            PlayerInfo.Instance.fullName = newJsonData["fullName"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("uid")){
            PlayerInfo.Instance.user_uid = newJsonData["uid"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("uuid")){
            PlayerInfo.Instance.user_uuid = newJsonData["uuid"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("phone")){
            PlayerInfo.Instance.userPhone = newJsonData["phone"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("openId")){
            PlayerInfo.Instance.wxopenId = newJsonData["openId"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("imgUrl")){
            PlayerInfo.Instance.wxImgUrl = newJsonData["imgUrl"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("createTime")){
            PlayerInfo.Instance.createTime = newJsonData["createTime"].ToString();
        }
        // The lookup succeeded in some form, so the chain moves on to the token request with the
        // same device ID and password.
        RequestGetToken();
    }
    private void RequestUserFindFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestUserFindFailed");
    }

    /// <summary>
    /// 请求用户注册
    /// </summary>
    public void RequestUserRegister(){
        // Builds a guest display name from the last eight digits of the current UTC tick count.
        // For example, ticks 638000000012345678 give "12345678", and the name becomes the guest
        // prefix followed by those digits. The tick string must have at least eight characters for
        // Substring to work.
        string createTimeStr = System.DateTime.UtcNow.Ticks.ToString();
        createTimeStr = createTimeStr.Substring(createTimeStr.Length - 8, 8);
        Dictionary<string,string> data=new Dictionary<string,string>();
        data["userName"] = PlayerInfo.Instance.deviceID;
        data["password"] = PlayerInfo.Instance.password;
        // The password sent here comes from PlayerInfo. RequestGetToken later sends that same
        // value with the device ID to get a token.
        data["fullName"] = "游客"+createTimeStr;
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_register");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestUserRegisterSuccess,RequestUserRegisterFailed,data,10,null);
    }
    private void RequestUserRegisterSuccess(string jsonStr){
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestUserRegisterSuccess:"+jsonStr);
        if (((IDictionary)newJsonData).Contains("fullName")){
            PlayerInfo.Instance.fullName = newJsonData["fullName"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("uid")){
            PlayerInfo.Instance.user_uid = newJsonData["uid"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("uuid")){
            PlayerInfo.Instance.user_uuid = newJsonData["uuid"].ToString();
        }
        if (((IDictionary)newJsonData).Contains("createTime")){
            PlayerInfo.Instance.createTime = newJsonData["createTime"].ToString();
        }
        // The flag marks that this login created the account. The chain then continues to the
        // token request, just as after a successful lookup.
        PlayerInfo.Instance.isRegister = true;
        RequestGetToken();
    }
    private void RequestUserRegisterFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestUserRegisterFailed");
    }

    /// <summary>
    /// 获取Token
    /// </summary>
    public void RequestGetToken(){
        Dictionary<string,string> data=new Dictionary<string,string>();
        data["username"] = PlayerInfo.Instance.deviceID;
        data["password"] = PlayerInfo.Instance.password;
        // The body is sent as a password grant, using the device ID as username and PlayerInfo's
        // password.
        data["grant_type"] = "password";
        
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_token");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestGetTokenSuccess,RequestGetTokenFailed,data,10,null);
    }
    private void RequestGetTokenSuccess(string jsonStr){
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestGetTokenSuccess");
        // The chain continues only when access_token exists. Without it, the handler logs a
        // message and stops, and no game info, props or startup follow.
        if(((IDictionary)newJsonData).Contains("access_token")){
            PlayerInfo.Instance.tokenId = newJsonData["access_token"].ToString();
            RequestGameInfo();
        }else{
            Debug.Log("账户异常！！！");
        }
    }
    private void RequestGetTokenFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestGetTokenFailed");
    }

    /// <summary>
    /// 请求用户授权
    /// </summary>
    public void RequestUserAuth(){
        string oaId = "";
        string imeiId = "";
        // Reads two extra device identifiers from the Android activity. Each one is added to the
        // body only when it is non-empty, so the server sees the key only when a value exists.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                oaId = obj.Call<string>("GetOAId");
                imeiId = obj.Call<string>("GetIMEI");
            }
        }
        Dictionary<string,string> data=new Dictionary<string,string>();
        data["access_token"] = PlayerInfo.Instance.tokenId;
        if (oaId != ""){
            data["oaId"] = oaId;
        }
        if (imeiId != ""){
            data["imeiId"] = imeiId;
        }
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_auth");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestUserAuthSuccess,RequestUserAuthFailed,data,10,null);
    }
    private void RequestUserAuthSuccess(string jsonStr){
        Debug.Log("RequestUserAuthSuccess:"+jsonStr);
    }
    private void RequestUserAuthFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestUserAuthFailed");
    }

    /// <summary>
    /// 请求用户微信信息
    /// </summary>
    public void RequestUserInfo(string openId,string unionId,string wx_access_token,UnityAction<string> callback = null){
        // A JsonData body is used here, unlike the dictionary-based login calls, and it carries
        // the token together with the three WeChat values the caller supplies.
        JsonData data=new JsonData();
        data["access_token"] = PlayerInfo.Instance.tokenId;
        data["openId"] = openId;
        data["unionId"] = unionId;
        data["wx_access_token"] = wx_access_token;
        
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_info");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestUserInfoSuccess,RequestUserInfoFailed,data,10,true,callback);
    }
    private void RequestUserInfoSuccess(string jsonStr){
        Debug.Log("RequestUserInfoSuccess:"+jsonStr);
        JsonData json = JsonMapper.ToObject(jsonStr);
        // Any response with error_code ends the handler before PlayerInfo changes, whatever the
        // code is. int.Parse throws if the value is not numeric.
        if (((IDictionary)json).Contains("error_code"))
        {
            int code =  int.Parse(json["error_code"].ToString());
            if (code == -1){
                return;
            }
            return;
        };
        // These keys are copied only when present, and they overwrite values set earlier by the
        // user lookup.
        if (((IDictionary)json).Contains("fullName")){
            PlayerInfo.Instance.fullName = json["fullName"].ToString();
        };
        if (((IDictionary)json).Contains("openId")){
            PlayerInfo.Instance.wxopenId = json["openId"].ToString();
        };
        if (((IDictionary)json).Contains("imgUrl")){
            PlayerInfo.Instance.wxImgUrl = json["imgUrl"].ToString();
        };
    }
    private void RequestUserInfoFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestUserInfoFailed");
    }

    /// <summary>
    /// 请求用户戳一戳
    /// </summary>
    public void RequestUserPing(){
        JsonData data=new JsonData();
        // The ping carries only the token, so it needs RequestGetTokenSuccess to have run first.
        data["access_token"] = PlayerInfo.Instance.tokenId;
        
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_ping");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestUserPingSuccess,RequestUserPingFailed,data,10,true,null);
    }
    private void RequestUserPingSuccess(string jsonStr){
        Debug.Log("RequestUserPingSuccess:"+jsonStr);
    }
    private void RequestUserPingFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestUserPingFailed");
    }

    /// <summary>
    /// 请求游戏信息
    /// </summary>
    public void RequestGameInfo(){
        Dictionary<string,string> data=new Dictionary<string,string>();
        // Needs the token from the previous step. This is the fourth request in the login chain.
        data["access_token"] = PlayerInfo.Instance.tokenId;
        
        string httpUrl = HttpURLManager.Instance.GetHttpURL("game_info");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestGameInfoSuccess,RequestGameInfoFailed,data,10,null);
    }
    private void RequestGameInfoSuccess(string jsonStr){
        Debug.Log("RequestGameInfoSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        // The full data object is kept on PlayerInfo, and data must be a JSON object for the key
        // checks below to work.
        PlayerInfo.Instance.userInfo = newJsonData["data"];
        if (((IDictionary)newJsonData["data"]).Contains("income"))
        {
            // income may arrive as a number or as a string. Either way it goes through ToString
            // and float.Parse into gold.
            PlayerInfo.Instance.gold = float.Parse(newJsonData["data"]["income"].ToString());
        };
        if (((IDictionary)newJsonData["data"]).Contains("ecpm"))
        {
            // ecpm arrives as one comma-separated string. Each piece is parsed as a float and
            // truncated toward zero. For example, "12.7,30" appends 12 and 30. The values are
            // appended to whatever ecpmList already holds.
            string[] ecpms = newJsonData["data"]["ecpm"].ToString().Split(',');
            for (var i = 0; i < ecpms.Length; i++)
            {
                int ecpm = (int)float.Parse(ecpms.GetValue(i).ToString());
                PlayerInfo.Instance.ecpmList.Add(ecpm);
            }
        }
        //请求道具
        RequestUserProp();
        // The prop request continues the login chain, and the ping loop starts alongside it. Each
        // successful game-info response starts another ping loop.
        userPing();
    }

    private void userPing(){
        // A fresh handle is made on each call, so each scheduled tick cancels only its own handle
        // and then schedules the next one by recursing.
        vp_Timer.Handle Timer = new vp_Timer.Handle();
        // 每隔5分钟自动请求一次
        vp_Timer.In(300, () => {
            Timer.Cancel();
            userPing();
        }, Timer);
        RequestUserPing();
    }

    private void RequestGameInfoFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestGameInfoFailed");
    }

    /// <summary>
    /// 请求添加活力值
    /// </summary>
    public void RequestAddVitality(int vitality){
        JsonData data=new JsonData();
        // The seed is the current local time converted by StaticFunction. Many calls below stamp
        // their bodies the same way.
        data["reward"] = vitality;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("update_vitality");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestAddVitalitySuccess,RequestAddVitalityFailed,data,10,true,null);
    }
    private void RequestAddVitalitySuccess(string jsonStr){
        Debug.Log("RequestAddVitalitySuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestAddVitalityFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestAddVitalityFailed");
    }

    /// 请求游戏配置
	public void RequestGameConfig(string key = "",UnityAction<string> callback = null)
	{
        JsonData data=new JsonData();
        // Making the empty JsonData an object gives it an explicit empty object type for the body.
        // Several request methods below do the same.
        data.SetJsonType(JsonType.Object);
        // key is appended directly to the endpoint path. The default empty string requests the
        // base config URL.
        string httpUrl = HttpURLManager.Instance.GetHttpURL("game_config")+key;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestGameConfigSuccess,RequestGameConfigFailed,data,10,true,callback);
    }
    private void RequestGameConfigSuccess(string jsonStr){
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        // The data field holds JSON encoded as a string, so it is parsed a second time. For
        // example, data "{\"a\":1}" becomes an object with a. The result replaces
        // PlayerInfo.gameCfg.
        JsonData newData = JsonMapper.ToObject(newJsonData["data"].ToString());
        PlayerInfo.Instance.gameCfg = newData;
        Debug.Log("RequestGameConfigSuccess:"+jsonStr);
    }
    private void RequestGameConfigFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestGameConfigFailed");
    }

    /// <summary>
    /// 请求ad列表
    /// </summary>
    public void RequestADList(int type=0){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("ad_list");
        // A positive type adds a path segment, so 3 becomes ".../3". Zero or a negative type uses
        // the base ad_list URL.
        if(type>0){
            httpUrl =httpUrl+"/"+type;
        }
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestADListSuccess,RequestADListFailed,data,10,true,null);
    }
    private void RequestADListSuccess(string jsonStr){
        Debug.Log("RequestADListSuccess:"+jsonStr);
    }
    private void RequestADListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestADListFailed");
    }

    /// <summary>
    /// 请求ad完成
    /// </summary>
    public void RequestADFinish(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("ad_finish");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestADFinishSuccess,RequestADFinishFailed,data,10,true,null);
    }
    private void RequestADFinishSuccess(string jsonStr){
        Debug.Log("RequestADFinishSuccess:"+jsonStr);
    }
    private void RequestADFinishFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestADFinishFailed");
    }

    /// <summary>
    /// 请求广告的H5
    /// </summary>
    public void RequestADH5(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("ad_h5");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestADH5Success,RequestADH5Failed,data,10,true,null);
    }
    private void RequestADH5Success(string jsonStr){
        Debug.Log("RequestADH5Success:"+jsonStr);
    }
    private void RequestADH5Failed(int code,string error,string url,JsonData data){
        Debug.Log("RequestADH5Failed");
    }
    
    /// <summary>
    /// 请求账户
    /// </summary>
    /// <param name="currencyId"></param>
    public void RequestFindAccount(int currencyId,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        // currencyId is appended without a separator, so the URL key must already end where the ID
        // belongs.
        string httpUrl = HttpURLManager.Instance.GetHttpURL("userAccount_findAccount")+currencyId;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestFindAccountSuccess,RequestFindAccountFailed,data,10,true,callback);
    }

    public void RequestChangeAccount(int changeAmount,int changeType,int currencyId,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data["changeAmount"] = changeAmount;
        data["changeType"] = changeType;
        // choose is fixed at 0, and relationId and seed each come from a separate conversion of
        // DateTime.Now.
        data["choose"] = 0;
        data["currencyId"] = currencyId;//1dou；2代币
        data["relationId"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("userAccount_changeAmount");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestChangeAccountSuccess,RequestChangeAccountFailed,data,10,true,callback);
    }
    private void RequestFindAccountSuccess(string jsonStr){
        Debug.Log("RequestFindAccountSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        
    }
    private void RequestFindAccountFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestFindAccountFailed");
    }
    private void RequestChangeAccountSuccess(string jsonStr){
        Debug.Log("RequestChangeAccountSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestChangeAccountFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestChangeAccountFailed");
    }

    /// <summary>
    /// 请求提现记录
    /// </summary>
    public void RequestWithDrawRecord(UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("withdraw_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestWithDrawRecordSuccess,RequestWithDrawRecordFailed,data,10,true,callback);
    }
    private void RequestWithDrawRecordSuccess(string jsonStr){
        Debug.Log("RequestWithDrawRecordSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData data = newJsonData["data"];
    }
    private void RequestWithDrawRecordFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestWithDrawRecordFailed");
    }

    /// <summary>
    /// 请求提现申请
    /// </summary>
    /// <param name="chooseNum"></param>
    /// <param name="num"></param>
    public void RequestCreateWithDrawApply(int chooseNum,float num){
        JsonData data=new JsonData();
        // The apply and find calls send the same three fields to different endpoints. The account
        // variants instead send amount and currencyId.
        data["choose"] = chooseNum;
        data["num"] = num;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("withdraw_create");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestCreateWithDrawApplySuccess,RequestCreateWithDrawApplyFailed,data,10,true,null);
    }
    private void RequestCreateWithDrawApplySuccess(string jsonStr){
        Debug.Log("RequestCreateWithDrawApplySuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestCreateWithDrawApplyFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestCreateWithDrawApplyFailed");
    }

    /// <summary>
    /// 查询提现
    /// </summary>
    /// <param name="chooseNum"></param>
    /// <param name="num"></param>
    public void RequestFindWithdraw(int chooseNum,float num){
        JsonData data=new JsonData();
        data["choose"] = chooseNum;
        data["num"] = num;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("findWithdraw");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestFindWithdrawSuccess,RequestFindWithdrawFailed,data,10,true,null);
    }
    private void RequestFindWithdrawSuccess(string jsonStr){
        Debug.Log("RequestFindWithdrawSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestFindWithdrawFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestFindWithdrawFailed");
    }

    /// <summary>
    /// 使用账户请求提现申请
    /// </summary>
    /// <param name="chooseNum"></param>
    /// <param name="num"></param>
    /// <param name="currencyId">1、红包币，2、光晕代币</param>
    public void RequestCreateAccountWithDrawApply(int chooseNum,float num,float currencyId,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data["choose"] = chooseNum;
        data["amount"] = num;
        data["currencyId"] = currencyId;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("withdrawAccount_create");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestCreateAccountWithDrawApplySuccess,RequestCreateAccountWithDrawApplyFailed,data,10,true,callback);
    }
    private void RequestCreateAccountWithDrawApplySuccess(string jsonStr){
        Debug.Log("RequestCreateAccountWithDrawApplySuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestCreateAccountWithDrawApplyFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestCreateAccountWithDrawApplyFailed");
    }

    /// <summary>
    /// 使用账户查询提现
    /// </summary>
    /// <param name="chooseNum"></param>
    /// <param name="num"></param>
    /// <param name="currencyId">1、红包币，2、光晕代币</param>
    public void RequestFindAccountWithdraw(int chooseNum,float num,float currencyId,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data["choose"] = chooseNum;
        data["amount"] = num;
        data["currencyId"] = currencyId;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("withdrawAccount_findWithdraw");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestFindAccountWithdrawSuccess,RequestFindAccountWithdrawFailed,data,10,true,callback);
    }
    private void RequestFindAccountWithdrawSuccess(string jsonStr){
        Debug.Log("RequestFindAccountWithdrawSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestFindAccountWithdrawFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestFindAccountWithdrawFailed");
        // Of all the failure handlers here, this one alone shows the error text to the player. The
        // rest only log.
        UIHelper.ShowTips(error);
    }

     /// <summary>
    /// 请求每日领取限额
    /// </summary>
    public void RequestDrawApplyDailyTips(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("withdraw_withdrawDayList");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestDrawApplyDailyTipsSuccess,RequestDrawApplyDailyTipsFailed,data,10,true,null);
    }
    private void RequestDrawApplyDailyTipsSuccess(string jsonStr){
        Debug.Log("RequestDrawApplyDailyTipsSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestDrawApplyDailyTipsFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestDrawApplyDailyTipsFailed");
    }

     /// <summary>
    /// 请求口令红包信息
    /// </summary>
    public void RequestLotteryRewardInfo(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("prizeInfo_info");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestLotteryRewardInfoSuccess,RequestLotteryRewardInfoFailed,data,10,true,null);
    }
    private void RequestLotteryRewardInfoSuccess(string jsonStr){
        Debug.Log("RequestLotteryRewardInfoSuccess:"+jsonStr);
    }
    private void RequestLotteryRewardInfoFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestLotteryRewardInfoFailed");
    }

     /// <summary>
    /// 请求口令红包结果
    /// </summary>
    public void RequestLotteryResult(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        // The converted current time is appended to the prize-winning path, so each call hits a
        // time-stamped URL.
        string httpUrl = HttpURLManager.Instance.GetHttpURL("prizeInfo_prizewinning")+StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestLotteryResultSuccess,RequestLotteryResultFailed,data,10,true,null);
    }
    private void RequestLotteryResultSuccess(string jsonStr){
        Debug.Log("RequestLotteryResultSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData jsonData = newJsonData["data"];
        // The cast needs code to be a JSON integer. LitJson's explicit int conversion throws for
        // other JSON types, and reading msg needs that key to exist.
        int code = (int)newJsonData["code"];
        string msg = newJsonData["msg"].ToString();
    }
    private void RequestLotteryResultFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestLotteryResultFailed");
    }

     /// <summary>
    /// 请求口令红包记录
    /// </summary>
    public void RequestLotteryRecord(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("prizeInfo_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestLotteryRecordSuccess,RequestLotteryRecordFailed,data,10,true,null);
    }
    private void RequestLotteryRecordSuccess(string jsonStr){
        Debug.Log("RequestLotteryRecordSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestLotteryRecordFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestLotteryRecordFailed");
    }

     /// <summary>
    /// 请求口令红包记录领取
    /// </summary>
    public void RequestLotteryGain(int lotteryID){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        // The lottery ID goes straight onto the path, like the battle and task gain calls.
        string httpUrl = HttpURLManager.Instance.GetHttpURL("prizeInfo_gain")+lotteryID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestLotteryGainSuccess,RequestLotteryGainFailed,data,10,true,null);
    }
    private void RequestLotteryGainSuccess(string jsonStr){
        Debug.Log("RequestLotteryGainSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestLotteryGainFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestLotteryGainFailed");
    }

     /// <summary>
    /// 请求盈利任务列表
    /// </summary>
    public void RequestProfitTaskList(){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestProfitTaskListSuccess,RequestProfitTaskListFailed,data,10,true,null);
    }
    private void RequestProfitTaskListSuccess(string jsonStr){
        Debug.Log("RequestProfitTaskListSuccess:"+jsonStr);
    }
    private void RequestProfitTaskListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestProfitTaskListFailed");
    }

     /// <summary>
    /// 请求盈利任务详情
    /// </summary>
    public void RequestProfitTaskDetail(UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_detail");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestProfitTaskDetailSuccess,RequestProfitTaskDetailFailed,data,10,true,callback);
    }
    private void RequestProfitTaskDetailSuccess(string jsonStr){
        Debug.Log("RequestProfitTaskDetailSuccess:"+jsonStr);
    }
    private void RequestProfitTaskDetailFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestProfitTaskDetailFailed");
    }

     /// <summary>
    /// 请求盈利任务详情领取
    /// </summary>
    public void RequestProfitTaskGain(int profitTaskID,int chooseNum = 1,UnityAction<string> callback = null){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        // Builds a path from the task ID and choice. For example, ID 7 with the default choice 1
        // becomes "...7/1".
        string httpUrl = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_gain")+profitTaskID+"/"+chooseNum;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestProfitTaskGainSuccess,RequestProfitTaskGainFailed,data,10,true,callback);
    }
    private void RequestProfitTaskGainSuccess(string jsonStr){
        Debug.Log("RequestProfitTaskGainSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestProfitTaskGainFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestProfitTaskGainFailed");
    }

    /// <summary>
    /// 请求盈利任务详情重置
    /// </summary>
    public void RequestProfitTaskReset(int profitTaskLogID,int profitTaskID = 100,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        // num 1 and typeid 5 are fixed, and only the two IDs in the path vary. profitTaskID
        // defaults to 100.
        data["num"] = 1;
        data["typeid"] = 5;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        // The log ID comes first and the task ID second, so 42 with the default gives "...42/100".
        string httpUrl = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_reset")+profitTaskLogID+"/"+profitTaskID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestProfitTaskResetSuccess,RequestProfitTaskResetFailed,data,10,true,callback);
    }
    private void RequestProfitTaskResetSuccess(string jsonStr){
        Debug.Log("RequestProfitTaskResetSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestProfitTaskResetFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestProfitTaskResetFailed");
    }

    /// <summary>
    /// 请求道具列表
    /// </summary>
    public void RequestGamePropList(){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("game_prop");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestGamePropListSuccess,RequestGamePropListFailed,data,10,true,null);
    }
    private void RequestGamePropListSuccess(string jsonStr){
        Debug.Log("RequestGamePropListSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        // The data field goes to PlayerInfo.setGameProp as a whole.
        PlayerInfo.Instance.setGameProp(newJsonData["data"]);
    }
    private void RequestGamePropListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestGamePropListFailed");
    }

    /// <summary>
    /// 请求获取用户道具
    /// </summary>
    public void RequestUserProp(){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_prop");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestUserPropSuccess, RequestUserPropFailed, data, 10, true, null);
    }
    private void RequestUserPropSuccess(string jsonStr){
        Debug.Log("RequestUserPropSuccess:" + jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        // User props are stored before MainEntry starts, so startup code can read them. The config
        // request follows as the last step of the login chain.
        PlayerInfo.Instance.SetUserProp(newJsonData["data"]);
        SingletonForMono<MainEntry>.Instance.StartUp();
        RequestGameConfig();
    }
    private void RequestUserPropFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestUserPropFailed");
    }

    /// <summary>
    /// 请求获取消耗道具
    /// </summary>
    public void RequestCostProp(int propID = -1,int num = -1,int propPower = -1,int propStatus = -1,int income = -1,UnityAction<string> callback = null,int level = -1){
        JsonData dict=new JsonData();
        // A value of -1 means "not set", so those keys are left out of the body, while 0 and
        // positive values are sent. The seed is added in every case.
        if (propID > -1){
            dict["propId"] = propID;
        }
        if (num > -1){
            dict["num"] = num;
        }
        if (propPower > -1){
            dict["propPower"] = propPower;
        }
        if (propStatus > -1){
            dict["propStatus"] = propStatus;
        }
        if (income > -1){
            dict["income"] = income;
        }
        if (level > -1){
            dict["level"] = level;
        }
        dict["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        // Only calls without a callback are queued, and only within 2.5 s of the last add or cost
        // send. Calls with a callback bypass the wait and send at once, though they still reset
        // the shared timestamp.
        if (callback == null && Time.time - lastRequestAddPropTime < REQUEST_ADD_PROP_INTERVAL){
            costPropRequestList.Add(dict);
            return;
        }
        // Each immediate send restarts the window, and that delays queued adds as well as costs.
        lastRequestAddPropTime = Time.time;
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_cost");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestCostPropSuccess, RequestCostPropFailed, dict, 10, true, callback);
    }
    private void RequestCostPropSuccess(string jsonStr){
        Debug.Log("RequestCostPropSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData data = newJsonData["data"];
    }
    private void RequestCostPropFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestCostPropFailed");
    }

    //请求消耗道具列表
    public void RequestCostPropList(){
        // An empty queue sends nothing and leaves the timestamp unchanged.
        if (costPropRequestList.Count == 0){
            return;
        }
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        for (int i = 0; i < costPropRequestList.Count; i++)
        {
            // Add(i) appends a placeholder so that index i exists, and the next line replaces it
            // with the queued body. The result is an array in queue order.
            list.Add(i);
            list[i] = costPropRequestList[i];
        }
        lastRequestAddPropTime = Time.time;// 请求添加道具间发起时间
        // The queue is replaced before the send, so costs queued while this batch is in flight
        // wait for the next flush.
        costPropRequestList = new List<JsonData>();
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_costList");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestCostPropListSuccess, RequestCostPropListFailed, list, 10, true, null);
    }
    private void RequestCostPropListSuccess(string jsonStr){
        Debug.Log("RequestCostPropListSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData data = newJsonData["data"];
        // Every returned entry needs integer propId and num. If the player has no record for that
        // prop yet, the whole entry is stored. Otherwise only num is overwritten. For example,
        // {propId:3,num:5} sets prop 3's count to 5.
        for (int i = 0; i < data.Count; i++)
        {
            JsonData propData = data[i];
            int propID = (int)propData["propId"];
            int num = (int)propData["num"];
            JsonData userPropData = PlayerInfo.Instance.GetUserProp(propID);
            if (userPropData == null){
                PlayerInfo.Instance.userPropDic[propID] = propData;
            }else{
                userPropData["num"] = num;
            }
        }
    }
    private void RequestCostPropListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestCostPropListFailed");
    }

    /// <summary>
    /// 请求获取道具
    /// </summary>
    public void RequestAddProp(int propID,int num = -1,int propPower = -1,int propStatus = -1,int income = -1,UnityAction<string> callback = null,string remark = "",int level = -1)
    {
        JsonData dict=new JsonData();
        // propId is always sent. The other fields use -1 to mean "omit", but income is omitted
        // only when it equals exactly -1, so other negative incomes are sent.
        dict["propId"] = propID;
        if (num > -1)
        {
            dict["num"] = num;
        }
        if (propPower > -1)
        {
            dict["propPower"] = propPower;
        }
        if (propStatus > -1)
        {
            dict["propStatus"] = propStatus;
        }
        if (income != -1)
        {
            dict["income"] = income;
        }
        if (level > -1)
        {
            dict["level"] = level;
        }
        if (remark != ""){
            dict["remark"] = remark;
        }
        dict["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        // Only prop 2 without a callback is throttled. Other props, and prop 2 with a callback,
        // send at once without touching the shared timestamp.
        if (propID == 2 && callback == null){
            if (Time.time - lastRequestAddPropTime < REQUEST_ADD_PROP_INTERVAL){
                addPropRequestList.Add(dict);
                return;
            }
            // Sending prop 2 directly restarts the window, so further prop 2 adds within 2.5 s
            // queue up.
            lastRequestAddPropTime = Time.time;//请求添加道具间发起时间
        }
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_add");
        Debug.Log("url:" + httpUrl);
        // Throttled and unthrottled paths both end here, and the caller's callback goes with the
        // request.
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestAddPropSuccess, RequestAddPropFailed, dict, 10, true, callback);
    }
    private void RequestAddPropSuccess(string jsonStr)
    {
        Debug.Log("RequestAddPropSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestAddPropFailed(int code,string error,string url,JsonData data)
    {
        Debug.Log("RequestAddPropFailed");
    }

    // 请求添加道具列表
    public void RequestAddPropList()
    {
        if (addPropRequestList.Count == 0){
            return;
        }
        // Builds the batch the same way the cost flush does, with a placeholder Add followed by
        // assignment. The success handler reads data but does not update local props.
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        for (int i = 0; i < addPropRequestList.Count; i++)
        {
            list.Add(i);
            list[i] = addPropRequestList[i];
        }
        lastRequestAddPropTime = Time.time;//请求添加道具间发起时间
        // The queue is swapped out before the send, so adds queued during the request go into the
        // next batch.
        addPropRequestList = new List<JsonData>();
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_addList");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestAddPropListSuccess, RequestAddPropListFailed, list, 10, true, null);
    }
    private void RequestAddPropListSuccess(string jsonStr)
    {
        Debug.Log("RequestAddPropListSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData data = newJsonData["data"];
    }
    private void RequestAddPropListFailed(int code,string error,string url,JsonData data)
    {
        Debug.Log("RequestAddPropListFailed");
    }

    /// <summary>
    /// 请求获取用户道具消耗次数信息
    /// </summary>
    public void RequestUserPropCostNum(int propID)
    {
        JsonData dict=new JsonData();
        dict.SetJsonType(JsonType.Object);
        // The prop ID is appended to the path, and the body is an empty object.
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_costPropInfo")+propID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestUserPropCostNumSuccess,RequestUserPropCostNumFailed,dict,10,true,null);
    }
    private void RequestUserPropCostNumSuccess(string jsonStr)
    {
        Debug.Log("RequestUserPropCostNumSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestUserPropCostNumFailed(int code,string error,string url,JsonData data)
    {
        Debug.Log("RequestUserPropCostNumFailed");
    }

    /// <summary>
    /// 请求确认ID是否被广告请求过
    /// </summary>
    public void RequestUserEcpm()
    {
        // Nothing is sent until the game-info response has added at least one value to ecpmList.
        if(PlayerInfo.Instance.ecpmList.Count <1){
            return;
        }
        JsonData data = new JsonData();
        JsonData ecpmList = new JsonData();
        ecpmList.SetJsonType(JsonType.Array);
        for (var i = 0; i < PlayerInfo.Instance.ecpmList.Count; i++)
        {
            // The values are copied in order into a JSON array, using the same
            // placeholder-then-assign pattern as the batch flushes.
            ecpmList.Add(i);
            ecpmList[i] = PlayerInfo.Instance.ecpmList[i];
        }
        data["ecpmList"] = ecpmList;
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("user_ecpm");
        Debug.Log("url:"+httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestUserEcpmSuccess,RequestUserEcpmFailed,data,10,true,null);
    }
    private void RequestUserEcpmSuccess(string jsonStr){
        Debug.Log("RequestUserEcpmSuccess:"+jsonStr);
    }
    private void RequestUserEcpmFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestUserEcpmFailed");
    }

    /// <summary>
    /// 请求单人战列表
    /// </summary>
    public void RequestSingleBattleList(int battleID = 0){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("single_battleList");
        // A positive ID narrows the URL with "/ID". The default 0 lists all, and
        // RequestBattleResetSuccess relies on that.
        if (battleID > 0){
            httpUrl = httpUrl+"/"+battleID;
        }
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestSingleBattleListSuccess, RequestSingleBattleListFailed, data, 10, true, null);
    }
    private void RequestSingleBattleListSuccess(string jsonStr){
        Debug.Log("RequestSingleBattleListSuccess:"+jsonStr);
    }
    private void RequestSingleBattleListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestSingleBattleListFailed");
    }

    /// <summary>
    /// 请求战列记录统计
    /// </summary>
    public void RequestBattleTotal(){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_total");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleTotalSuccess, RequestBattleTotalFailed, data, 10, true, null);
    }
    private void RequestBattleTotalSuccess(string jsonStr){
        Debug.Log("RequestBattleTotalSuccess:"+jsonStr);
    }
    private void RequestBattleTotalFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleTotalFailed");
    }

    /// <summary>
    /// 请求战列记录列表
    /// </summary>
    public void RequestBattleList(int pageNo,int pageSize){
        JsonData data = new JsonData();
        data["pageNo"] = pageNo;
        data["pageSize"] = pageSize;
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleListSuccess, RequestBattleListFailed, data, 10, true, null);
    }
    private void RequestBattleListSuccess(string jsonStr){
        Debug.Log("RequestBattleListSuccess:"+jsonStr);
    }
    private void RequestBattleListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleListFailed");
    }

    /// <summary>
    /// 请求战列记录积分更新
    /// </summary>
    public void RequestBattleScoreUpdate(int battleID,int level,int point,int mission,int num = 1){
        JsonData data = new JsonData();
        data["battleId"] = battleID;
        data["level"] = level;
        data["num"] = num;
        data["missionAward"] = mission;
        data["point"] = point;
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_scoreUpdate");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleScoreUpdateSuccess, RequestBattleScoreUpdateFailed, data, 10, true, null);
    }
    private void RequestBattleScoreUpdateSuccess(string jsonStr){
        Debug.Log("RequestBattleScoreUpdateSuccess:"+jsonStr);
    }
    private void RequestBattleScoreUpdateFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleScoreUpdateFailed");
    }

    /// <summary>
    /// 请求战列记录领取
    /// </summary>
    public void RequestBattleGain(int battleID){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_gain")+battleID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleGainSuccess, RequestBattleGainFailed, data, 10, true, null);
    }
    private void RequestBattleGainSuccess(string jsonStr){
        Debug.Log("RequestBattleGainSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestBattleGainFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleGainFailed");
    }

    /// <summary>
    /// 请求战列记录道具使用
    /// </summary>
    public void RequestBattleGainProps(int battleID){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_gainProps")+battleID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleGainPropsSuccess, RequestBattleGainPropsFailed, data, 10, true, null);
    }
    private void RequestBattleGainPropsSuccess(string jsonStr){
        Debug.Log("RequestBattleGainPropsSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestBattleGainPropsFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleGainPropsFailed");
    }

    /// <summary>
    /// 请求战列记录重置
    /// </summary>
    public void RequestBattleReset(int battleID){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("battle_reset")+battleID;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestBattleResetSuccess, RequestBattleResetFailed, data, 10, true, null);
    }
    private void RequestBattleResetSuccess(string jsonStr){
        Debug.Log("RequestBattleResetSuccess:"+jsonStr);
        // After a reset, the full battle list is fetched again with the default ID 0.
        RequestSingleBattleList();
    }
    private void RequestBattleResetFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestBattleResetFailed");
    }

    /// <summary>
    /// 请求任务列表
    /// </summary>
    public void RequestTaskList(int pageNo,int pageSize,List<int> typeids,bool withToken,UnityAction<string> callback = null){
        JsonData data = new JsonData();
        data["pageNo"] = pageNo;
        data["pageSize"] = pageSize;
        // An empty typeids list leaves the key out of the body. typeids must not be null, because
        // Count is read here.
        if (typeids.Count > 0){
            data["typeids"] = StaticFunction.Instance.GetJsonDataArrayFromList(typeids);
        }
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestTaskListSuccess, RequestTaskListFailed, data, 10, withToken, callback);
    }
    private void RequestTaskListSuccess(string jsonStr){
        Debug.Log("RequestTaskListSuccess:"+jsonStr);
    }
    private void RequestTaskListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestTaskListFailed");
    }

    /// <summary>
    /// 请求任务详情
    /// </summary>
    public void RequestTaskDetail(int pageNo,int pageSize,List<int> typeids,bool withToken,UnityAction<string> callback = null){
        JsonData data = new JsonData();
        data["pageNo"] = pageNo;
        data["pageSize"] = pageSize;
        // Unlike RequestTaskList, typeids is converted and sent even when empty.
        data["typeids"] = StaticFunction.Instance.GetJsonDataArrayFromList(typeids);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_detail");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestTaskDetailSuccess, RequestTaskDetailFailed, data, 10, withToken, callback);
    }
    private void RequestTaskDetailSuccess(string jsonStr){
        Debug.Log("RequestTaskDetailSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        JsonData resultData=newJsonData["data"];
    }
    private void RequestTaskDetailFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestTaskDetailFailed");
    }

    /// <summary>
    /// 请求任务领取
    /// </summary>
    public void RequestTaskGain(int taskID,int chooseNum=0,UnityAction<string> callback = null){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_gain")+taskID+"/"+chooseNum;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestTaskGainSuccess, RequestTaskGainFailed, data, 10, true, callback);
    }
    private void RequestTaskGainSuccess(string jsonStr){
        Debug.Log("RequestTaskGainSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
        int code=(int)newJsonData["code"];
    }
    private void RequestTaskGainFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestTaskGainFailed");
    }

    /// <summary>
    /// 任务查询未领取数量
    /// </summary>
    public void RequestTaskUnGainNum(List<int> typeids = null,UnityAction<string> callback = null){
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        // The type IDs are joined with commas and appended directly to the endpoint path.
        string ids = StaticFunction.Instance.JoinListWithChar(typeids, ',');
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_unGainNum")+ids;
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestTaskUnGainNumSuccess, RequestTaskUnGainNumFailed, data, 10, false, callback);
    }
    private void RequestTaskUnGainNumSuccess(string jsonStr){
        Debug.Log("RequestTaskUnGainNumSuccess:"+jsonStr);
    }
    private void RequestTaskUnGainNumFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestTaskUnGainNumFailed");
    }

    /// <summary>
    /// 任务完成情况检查
    /// </summary>
    public void RequestCheckFinishTask(int typeID = -1,int num = -1,int taskID = -1,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        // These fields follow the same -1 omission rule as the prop requests. The seed here comes
        // from Util rather than from StaticFunction's time conversion.
        if (typeID > -1){
            data["typeid"] = typeID;
        }
        if (num > -1){
            data["num"] = num;
        }
        if (taskID > -1){
            data["taskid"] = taskID;
        }
        // The seed is the Unix time from Util plus a Util.Range(1,10) offset.
        data["seed"] = Util.NowUnixTime()+Util.Range(1,10);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_checkFinishTask");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestCheckFinishTaskSuccess,RequestCheckFinishTaskFailed,data,10,false,callback);
    }
    private void RequestCheckFinishTaskSuccess(string jsonStr){
        Debug.Log("RequestCheckFinishTaskSuccess:" + jsonStr);
    }
    private void RequestCheckFinishTaskFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestCheckFinishTaskFailed");
    }

     /// <summary>
    /// 任务状态恢复
    /// </summary>
    public void RequestTaskResetStatus(int typeID = -1,int num = -1,int taskID = -1){
        JsonData data=new JsonData();
        if (typeID > -1){
            data["typeid"] = typeID;
        }
        if (num > -1){
            data["num"] = num;
        }
        if (taskID > -1){
            data["taskid"] = taskID;
        }
        data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("task_resetStatus");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestTaskResetStatusSuccess,RequestTaskResetStatusFailed,data,10,true,null);
    }
    private void RequestTaskResetStatusSuccess(string jsonStr){
        Debug.Log("RequestTaskResetStatusSuccess:" + jsonStr);
    }
    private void RequestTaskResetStatusFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestTaskResetStatusFailed");
    }

     /// <summary>
    /// 请求签到列表
    /// </summary>
    public void RequestSignList(int pageNo,int pageSize,UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data["pageNo"] = pageNo;
        data["pageSize"] = pageSize;
        string httpUrl = HttpURLManager.Instance.GetHttpURL("sign_list");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, httpUrl, RequestSignListSuccess, RequestSignListFailed, data, 10, false, callback);
    }
    private void RequestSignListSuccess(string jsonStr){
        Debug.Log("RequestSignListSuccess:" + jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestSignListFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestSignListFailed");
    }

     /// <summary>
    /// 请求签到
    /// </summary>
    public void RequestSignGain(UnityAction<string> callback = null){
        JsonData data=new JsonData();
        data.SetJsonType(JsonType.Object);
        string httpUrl = HttpURLManager.Instance.GetHttpURL("sign_gain");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post,httpUrl,RequestSignGainSuccess,RequestSignGainFailed,data,10,false,callback);
    }
    private void RequestSignGainSuccess(string jsonStr){
        Debug.Log("RequestSignGainSuccess:" + jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestSignGainFailed(int code,string error,string url,JsonData data){
        Debug.Log("RequestSignGainFailed");
    }
    
    /// <summary>
    /// 请求匹配设备
    /// </summary>
    public void RequestDeviceMatch(UnityAction<string> callback = null){
        // Sends an empty string dictionary through the dictionary-style Request, and the caller's
        // callback is passed along.
        Dictionary<string,string> data=new Dictionary<string,string>();
        string httpUrl = HttpURLManager.Instance.GetHttpURL("device_match");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestDeviceMatchSuccess,RequestDeviceMatchFailed,data,10,callback);
    }
    private void RequestDeviceMatchSuccess(string jsonStr){
        Debug.Log("RequestDeviceMatchSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestDeviceMatchFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestDeviceReportFailed");
    }

    /// <summary>
    /// 请求上报设备
    /// </summary>
    public void RequestDeviceReport(int matchRate,string matchRemark,UnityAction<string> callback = null){
        string oaId = "";
        string imeiId = "";
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                oaId = obj.Call<string>("GetOAId");
                imeiId = obj.Call<string>("GetIMEI");
            }
        }
        Dictionary<string,string> data=new Dictionary<string,string>();
        data["appId"] = $"{PlayerInfo.Instance.appId}";
        // A null device ID becomes an empty string, so the dictionary holds a string value.
        data["deviceId"] = PlayerInfo.Instance.deviceID == null ?"":PlayerInfo.Instance.deviceID;
        data["matchRemark"] = matchRemark;
        // Numbers are formatted into strings because this body is a string dictionary. For
        // example, matchRate 80 is sent as "80".
        data["matchRate"] = $"{matchRate}";
        data["matchRemark"] = matchRemark;
        // As in RequestUserAuth, each identifier from the activity is added only when it is
        // non-empty.
        if (oaId != ""){
            data["oaId"] = oaId;
        }
        if (imeiId != ""){
            data["imeiId"] = imeiId;
        }
        string httpUrl = HttpURLManager.Instance.GetHttpURL("device_report");
        Debug.Log("url:" + httpUrl);
        HttpDriver.Instance.Request(HttpRequestType.Post,httpUrl,RequestDeviceReportSuccess,RequestDeviceReportFailed,data,10,callback);
    }
    private void RequestDeviceReportSuccess(string jsonStr){
        Debug.Log("RequestDeviceReportSuccess:"+jsonStr);
        JsonData newJsonData = JsonMapper.ToObject(jsonStr);
    }
    private void RequestDeviceReportFailed(int code,string error,string url,Dictionary<string,string> data){
        Debug.Log("RequestDeviceReportFailed");
    }
}
