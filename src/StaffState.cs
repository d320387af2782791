/*
 * A waiter is eIdle and free to take an order, or eBusy while serving one.
 */
public enum StaffState
{
    eIdle,
    eBusy,
}
