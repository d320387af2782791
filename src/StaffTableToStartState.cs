/*
 * Walks the waiter back to its start point. On arrival it either hands the waiter the next waiting
 * order or, when staffManage has none, resets its StaffCtrl and returns it to idle.
 */
using UnityEngine;
/// <summary>
/// 去点餐台
/// </summary>
public class StaffTableToStartState : IFSMState<StaffStateCtrl>
{
    public void Enter(StaffStateCtrl owner)
    {
        owner.PlayAnimation("walk");
        owner.MoveDestination(owner.tsStartPos);
    }

    public void Execute(StaffStateCtrl owner)
    {
        // Checked every frame; it stays false until a route has been delivered and its last
        // waypoint reached.
        if (owner.reachedEndOfPath)
        {
            StaffCtrl staff_ctrl = owner.GetStaffCtrl();
            MenuCtrl menu_ctrl = owner.GetNextMenu();
            if(menu_ctrl!=null)
            {
                Debug.Log("StaffTableToStartState接单啦~~~ " + menu_ctrl.iMenuIndex+"  状态："+staff_ctrl.eStaffState+" 索引："+staff_ctrl.iPosIndex);
                staff_ctrl.WalkMenu(menu_ctrl);
            }
            else
            {
                staff_ctrl.Reset();
                owner.fsm.ChangeState(new StaffIdleState());
            }
        }
    }

    public void Exit(StaffStateCtrl owner)
    {
    }
}
