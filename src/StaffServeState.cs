/*
 * Faces front and plays the serving animation; it has no transition of its own.
 */
using UnityEngine;

public class StaffServeState : IFSMState<StaffStateCtrl>
{
    public void Enter(StaffStateCtrl owner)
    {
        owner.SetDirection(Direction.eFront);
        owner.PlayAnimation("duanpanzi_shangcai");
    }

    public void Execute(StaffStateCtrl owner)
    {

    }

    public void Exit(StaffStateCtrl owner)
    {

    }

}
