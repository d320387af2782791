/*
 * Ids of the notifications that ExNotify carries between the game's parts: scene and hall events,
 * the visitor/menu/staff/cook cycle, taps on world objects, and the window events.
 */
public enum CLIENT_NOTIFI_ID
{
    // 场景
    APPLICATION_QUIT,
    LOBBY_SCENE,
    LOBBY_INIT,

    // 客人、菜单、员工、厨房
    VISITOR_CALL_MENU,
    VISITOR_ORDERS_MENU,
    VISITOR_EAT_FOOD,
    VISITOR_EAT_OVER,
    VISITOR_PICK_UP_MONEY,
    DIALOG_MENU_SHOW,
    DIALOG_MENU_HIDE,
    MENU_CALL_STAFF,
    MENU_CALL_CLEAR,
    STAFF_RECEIVE_MENU,
    COOK_START,
    COOK_ING,
    COOK_END,

    // 财神、礼物、吧台、揽客
    MAMMON_CLICK,
    MAMMON_CHANGE,
    GIFT_HIDE,
    BAR_PROFIT,
    SOLICIT_ADD_ONE,

    // 界面
    TIP_OPEN,
    BUY_ITEM,
    BUY_STAFF,
    buy_decorate,
    use_decorate,
    buy_menu,
    up_menu,
    up_waiter,
    click_lanke,
    click_shouyi,
    close_task,
    update_gold,
    update_RedPacket,
    add_RedPacketNum_Success,
    Add_autoTimes,
    wx_bind,
}
