/*
 * An order ticket slot: eNone is free, eHave holds an order, eReceive is taken by a waiter.
 * MenuManage sorts slots by this value, highest first.
 */
public enum MenuState
{
    eNone,
    eHave,
    eReceive,
}
