/*
 * Sends the waiter to the stand point of a given order and, once it arrives there, moves on to
 * StaffMenuToStartState.
 */
using UnityEngine;
/// <summary>
/// 走去菜单位置
/// </summary>
public class StaffWalkMenuState : IFSMState<StaffStateCtrl>
{
    MenuCtrl pMenuCtrl;
    public StaffWalkMenuState(MenuCtrl _pMenuCtrl)
    {
        pMenuCtrl = _pMenuCtrl;
    }
    public void Enter(StaffStateCtrl owner)
    {
        owner.PlayAnimation("walk");
        // The order's indices are copied onto the owner so that later states and the serving
        // handler can still find the menu and the guest after this state is gone.
        owner.iMenuIndex = pMenuCtrl.iMenuIndex;
        owner.iVisitorIndex = pMenuCtrl.iVisitorIndex;
        owner.iMenuId = pMenuCtrl.iMenuId;
        Arrow staff_arrow = pMenuCtrl.MenuPos;
        owner.MoveDestination(staff_arrow.transform);
    }

    public void Execute(StaffStateCtrl owner)
    {
        if (owner.reachedEndOfPath)
        {
            owner.fsm.ChangeState(new StaffMenuToStartState());
        }
    }

    public void Exit(StaffStateCtrl owner)
    {
    }
}
