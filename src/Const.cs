/// <summary>
/// Holds the game's shared constants: frame rates, Resources folder prefixes, animation clip names,
/// visitor speeds and spawn limits, UI layer and prefab paths, and caps on reward-video views per
/// feature. Other classes read them directly, so a value changed here changes every place that uses
/// it.
/// </summary>
public class Const
{
    public const int NORMAL_FRAMERATE = 60;                                 //正常帧频
    public const int LIMIT_FRAMERATE = 10;                                  //降低后的帧频

    /// <summary>
    /// TableData.LoadData reads every config table from Resources under this folder, as
    /// "Config/&lt;tableName&gt;"; a language suffix would make it "Config-&lt;lang&gt;".
    /// </summary>
    public const string CONFIG_DATA_PATH = "Config";						//配置数据读取路径前缀
    public const string PREFAB_PATH = "Prefab";                        //游戏场景对象
    public const string KEY_FEE_PER_COIN = "FeePerCoin";

    public const string ANIM_NAME_WALK = "walk";
    public const string ANIM_NAME_CARRY_TRAY = "duanpanzi";
    public const string ANIM_NAME_SERVE = "duanpanzi_shangcai";
    /// <summary>
    /// ANIM_NAME_COOKING and ANIM_NAME_COOK_RUN hold the same clip string, so both play one
    /// animation.
    /// </summary>
    public const string ANIM_NAME_COOKING = "chaocai";
    public const string ANIM_NAME_COOKEND = "chaocaishengli";
    public const string ANIM_NAME_IDLE = "idle";
    public const string ANIM_NAME_CALL_MENU = "zhaoshou";
    public const string ANIM_NAME_WAIT_FOOD = "xiuxian";
    public const string ANIM_NAME_EAT_FOOD = "chifan";
    public const string ANIM_NAME_COOK_IDLE = "guo";
    public const string ANIM_NAME_COOK_RUN = "chaocai";
    public const string ANIM_NAME_COOK_WIN = "win";
    public const string ANIM_NAME_BAR_PROFIT = "bar_profit";

    public const float VISITOR_SPEED_QUEUE_START = 2f;//visitor在队列尾,开始排队时的速度
    public const float VISITOR_SPEED_QUEUE = 0.5f;//visitor在队列中的速度
    /// <summary>
    /// The free and paid spawn intervals both hold 5 seconds.
    /// </summary>
    public const float VISITOR_CREATE_TIME_FREE = 5f;//visitor免费版创建vistor的时间间隔
    public const float VISITOR_CREATE_TIME_CHARGE = 5f;//visitor付费版创建vistor的时间间隔
    public const float VISITOR_WALK_SPEED = 2f;//visitor从门口到table的走路速度

    /// <summary>
    /// UTable.EatFood marks a table dirty only after each of its two stools has reached this count,
    /// so a table takes at least 12 meals between cleanings.
    /// </summary>
    public const int EAT_MAX_COUNT = 6; //一桌就餐最大人数

    public const int VISITOR_TODAY_CREATE_COUNT = 45;   //免费版每天生成人数上限
    public const int VISITOR_CHARGE_COUNT = 15; //付费包人数
    public const int ITEM_TABLE_THREE_ID = 103;
    public const int VISITOR_SPEAK_INTERVAL = 4;
    public const int VISITOR_SPEAK_SHOW = 2;

    public const string LAYER_MENU = "Menu";       //菜单界面
    public const string LAYER_MAMMON = "Mammon";                                        //财神界面
    public const string LAYER_PAYMONEY = "PayMoney";
    public const string LAYER_GIFT = "Gift";
    public const string LAYER_BAR_PROFIT = "BarProfit";                                    //酒吧界面

    public const string UI_MENU = "UI/Menu";		//订单菜单
    public const string UI_ITEM = "UI/Item_scene";		//桌椅点击

    /// <summary>
    /// UPop in the save data has counters with matching names: shouyiTimes, lankeNumTimes,
    /// zizhuTimes, zhiboTimes and caishenTimes.
    /// </summary>
    public const int shouyiMaxTimes = 10;   //收银台看视频最大限制
    public const int lankeMaxTimes = 20;  //拉客看视频最大限制
    public const int zizhuMaxTimes = 10;  //自主营销看视频最大限制
    public const int zhiboMaxTimes = 10;  //直播卖醉虾看视频最大限制
    public const int caishenMaxTimes = 10;  //财神看视频最大限制
}
