/*
 * Has the waiter carry the dish to the spot beside the ordering guest's stool, then switches to
 * StaffServeState on arrival.
 */
using UnityEngine;
/// <summary>
/// 走去桌子
/// </summary>
public class StaffWalkTableState : IFSMState<StaffStateCtrl>
{
    public void Enter(StaffStateCtrl owner)
    {
        owner.PlayAnimation("duanpanzi");
        // Lookup chain: owner.iMenuIndex selects the menu, and its iTableIndex and iStoolIndex
        // pick the table and the waiter's standing point.
        MenuCtrl menu_ctrl = owner.GetMenuForIndex(owner.iMenuIndex);
        TableCtrl table_ctrl = owner.GetNextTable(menu_ctrl.iTableIndex);
        Arrow staff_arrow = table_ctrl.GetStaffPos(menu_ctrl.iStoolIndex);
        owner.MoveDestination(staff_arrow.transform);

        // The order's call is cleared as soon as the walk starts, not on arrival.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.MENU_CALL_CLEAR, menu_ctrl.iMenuIndex);

    }

    public void Execute(StaffStateCtrl owner)
    {
        if (owner.reachedEndOfPath)
        {
            owner.fsm.ChangeState(new StaffServeState());
        }
    }

    public void Exit(StaffStateCtrl owner)
    {
    }
}
