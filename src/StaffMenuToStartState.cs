/*
 * Walks the staff member to tsStartPos and starts cooking once reachedEndOfPath is set.
 */
using UnityEngine;

public class StaffMenuToStartState : IFSMState<StaffStateCtrl>
{
    public void Enter(StaffStateCtrl owner)
    {
        //先走到菜单
        owner.PlayAnimation("walk");
        owner.MoveDestination(owner.tsStartPos);
    }

    public void Execute(StaffStateCtrl owner)
    {
        // MoveDestination in Enter cleared this flag, so this waits for the new trip.
        if (owner.reachedEndOfPath)
        {
            //判断是菜和点
            owner.fsm.ChangeState(new StaffCookingState());
        }
    }

    public void Exit(StaffStateCtrl owner)
    {

    }

}
