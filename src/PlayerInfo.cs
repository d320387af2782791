/*
 * The signed-in player's state as the server hands it over: ids and names from user_find or
 * user_register, the token, game_info (userInfo, gold), the props (userPropDic, by propId), the
 * game config and the red envelope balance. Gold and red envelope changes are sent to the server
 * and shown through update_gold / add_RedPacketNum_Success.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class PlayerInfo : Singleton<PlayerInfo>
{
    public string deviceID;
    public string password;
    public string appId = "1";
    public string appVersion = "1.0.0";
    public string tokenId = "";
    public string fullName = "";
    public string user_uid = "";
    public string user_uuid = "";
    public string userPhone = "";
    public string wxopenId = "";
    public string wxImgUrl = "";
    public string createTime = "";
    public string reallyData = "";

    public bool isRegister;
    public bool isSign;
    public int signNum;
    public int showRewardNum;
    public int visitorNum;
    public int redPacketNum;
    public int wealthGodNum;
    public int starNum;
    public float gold;
    public List<int> ecpmList = new List<int>();

    public JsonData userInfo;
    public JsonData gameCfg;
    public JsonData gameProp;
    /// <summary>
    /// Keyed by each prop's propId, so SetProp replaces any entry that has the same id.
    /// </summary>
    public Dictionary<int, JsonData> userPropDic = new Dictionary<int, JsonData>();

    public PlayerInfo()
    {
        // 非安卓平台使用保存的设备号, 没有时生成一个并保存
        deviceID = PlayerPrefs.GetString("restaurant_divceID");
        // 账户密码随机生成并保存; 之前以设备号为密码注册的账户沿用设备号
        password = PlayerPrefs.GetString("restaurant_password", deviceID);
        // PlayerPrefs.GetString gives an empty string for a missing key, so an empty id means none
        // was saved.
        if (deviceID == "")
        {
            // The "N" format gives 32 hex digits with no dashes.
            deviceID = System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("restaurant_divceID", deviceID);
        }
        // On a fresh install deviceID was still empty when password was read, so password is empty
        // too and gets its own Guid rather than the new device id. Only an install with a saved id
        // but no saved password keeps the id as its password.
        if (password == "")
        {
            password = System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("restaurant_password", password);
        }
    }

    #region 道具
    /// <summary>
    /// Expects data as a list of prop objects, each with a propId. Clear runs first, so any prop
    /// absent from data is gone afterwards.
    /// </summary>
    public void SetUserProp(JsonData data)
    {
        userPropDic.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            SetProp(data[i]);
        }
    }

    public void SetProp(JsonData prop)
    {
        // The value goes through ToString before parsing, so propId may come as a number or as a
        // numeric string.
        userPropDic[int.Parse(prop["propId"].ToString())] = prop;
    }

    public JsonData GetUserProp(int propId)
    {
        JsonData prop;
        return userPropDic.TryGetValue(propId, out prop) ? prop : null;
    }

    public void setGameProp(JsonData data)
    {
        gameProp = data;
    }

    /// <summary>
    /// Returns -1 for a prop the player does not have. The getHave lookups then match no row and
    /// return null, unless a config row has level -1.
    /// </summary>
    private int getPower(int propId)
    {
        JsonData prop = GetUserProp(propId);
        return prop == null ? -1 : int.Parse(prop["power"].ToString());
    }

    /// <summary>
    /// Item, staff and menu ids all index the same userPropDic, so they share one key space.
    /// </summary>
    public PItemLevel getHaveItem(int item_id)
    {
        int power = getPower(item_id);
        return TableManager.Instance.GetPItemLevelData().FirstOrDefault(p => p.item_id == item_id && p.level == power);
    }

    public PStaffLevel getHaveStaff(int staff_id)
    {
        int power = getPower(staff_id);
        return TableManager.Instance.GetPStaffLevelData().FirstOrDefault(p => p.staff_id == staff_id && p.level == power);
    }

    public PMenuLevel getHaveMenu(int menu_id)
    {
        int power = getPower(menu_id);
        return TableManager.Instance.GetPMenuLevelData().FirstOrDefault(p => p.menu_id == menu_id && p.level == power);
    }

    /// <summary>
    /// 正在使用的等级: restaurant_status 中保存的等级, 没有保存时用拥有的等级; 未拥有返回null
    /// </summary>
    public PItemLevel getUseItem(int item_id)
    {
        int level = getPower(item_id);
        if (level < 0)
        {
            return null;
        }
        // The saved value is a JSON object from item id, as a string, to a chosen level. For
        // example, with {"101":2} saved, item 101 owned at power 3 is looked up at level 2.
        string restaurant_status = PlayerPrefs.GetString("restaurant_status");
        if (restaurant_status != "")
        {
            Dictionary<string, int> statusData = JsonMapper.ToObject<Dictionary<string, int>>(restaurant_status);
            if (statusData.ContainsKey(item_id + ""))
            {
                level = statusData[item_id + ""];
            }
        }
        return TableManager.Instance.GetPItemLevelData().FirstOrDefault(p => p.item_id == item_id && p.level == level);
    }
    #endregion

    #region 用户数据
    public string getUserData(string key)
    {
        // The IDictionary cast gives a key check. Indexing a missing key on JsonData directly
        // would throw.
        if (userInfo == null || !((IDictionary)userInfo).Contains(key))
        {
            return "";
        }
        return userInfo[key].ToString();
    }

    public string getGameCfg(string key)
    {
        if (gameCfg == null || !((IDictionary)gameCfg).Contains(key))
        {
            return "";
        }
        return gameCfg[key].ToString();
    }
    #endregion

    #region 金币
    /// <summary>
    /// 服务器已经改过的金币, 只改本地并刷新
    /// </summary>
    public void setGold(int num)
    {
        gold += num;
        // The payload is num itself, whereas addGold sends 0 unless isFly is set.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.update_gold, num);
    }

    /// <summary>
    /// 加金币并发给服务器; isFly为true时播放金币飞行效果
    /// </summary>
    public void addGold(int num, bool isFly = false)
    {
        // The local total changes before the request is made, and no reply is awaited here.
        gold += num;
        HttpManager.Instance.RequestAddProp(2, 0, -1, -1, num);
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.update_gold, isFly ? num : 0);
    }

    public bool isEnoughGold(int num)
    {
        // The comparison is done in float, so fractional gold counts: 9.5 is not enough for 10.
        return gold >= num;
    }

    public string getGold_S()
    {
        return StaticFunction.Instance.ConvertFloatToKString(gold);
    }
    #endregion

    #region 红包
    public void addRedPacketNum(int num, bool isFly = false)
    {
        // Unlike gold, the local balance is not touched here. It changes only when the account
        // reply arrives, through setRedPacketNum.
        HttpManager.Instance.RequestChangeAccount(num, 1, 1, (string jsonStr) => setRedPacketNum(jsonStr, isFly ? num : 0));
    }

    public void getRedPacketNum()
    {
        HttpManager.Instance.RequestFindAccount(1, (string jsonStr) => setRedPacketNum(jsonStr, 0));
    }

    /// <summary>
    /// 账户返回的余额写入redPacketNum并刷新; flyNum大于0时播放红包飞行效果
    /// </summary>
    private void setRedPacketNum(string jsonStr, int flyNum)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        // Any code other than 200 leaves redPacketNum unchanged and sends no notification.
        if (int.Parse(json["code"].ToString()) != 200)
        {
            return;
        }
        // The server's balance overwrites the local value rather than being added to it, so the
        // client follows the server's total.
        redPacketNum = int.Parse(json["data"]["amount"].ToString());
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.add_RedPacketNum_Success, flyNum);
    }
    #endregion

    #region 客人与财神
    /// <summary>
    /// 接待的客人数, 计入接待客人的任务(类型4)
    /// </summary>
    public void addVisitor(int num)
    {
        visitorNum += num;
        // The count is added locally and the same num is reported as task progress, without
        // waiting for a reply.
        HttpManager.Instance.RequestCheckFinishTask(4, num, -1);
    }

    /// <summary>
    /// 揽客弹窗关闭时招来一位客人
    /// </summary>
    public void callVisitor()
    {
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.SOLICIT_ADD_ONE);
    }

    public void addWealthGod()
    {
        wealthGodNum++;
    }

    public void addStar()
    {
        starNum++;
    }

    public bool isDouble()
    {
        // Compares the saved end time with the current time from Util.NowUnixTime, so the result
        // turns false on its own once that time passes, with no call to reset it.
        return SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime > Util.NowUnixTime();
    }

    public bool isAutoService()
    {
        // Applies the same test to zizhuEndTime.
        return SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime > Util.NowUnixTime();
    }
    #endregion
}
