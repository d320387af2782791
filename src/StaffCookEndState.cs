/*
 * After cooking, plays the front-facing win animation for one second, then sends the staff member
 * to StaffWalkTableState for a new order.
 */
using UnityEngine;

public class StaffCookEndState : IFSMState<StaffStateCtrl>
{
    float stayTime = 1f; //逗留时间
    float enterTime = 0;
    public void Enter(StaffStateCtrl owner)
    {
        enterTime = Time.time;

        owner.SetDirection(Direction.eFront);
        owner.PlayAnimation("chaocaishengli");
    }

    public void Execute(StaffStateCtrl owner)
    {
        //时间结束
        if (Time.time > (enterTime + stayTime))
        {
            Debug.Log("炒菜胜利动画结束");
            //拿新订单
            owner.fsm.ChangeState(new StaffWalkTableState());
        }
    }

    public void Exit(StaffStateCtrl owner)
    {

    }

}
