/*
 * Stands facing front and asks for the next menu each frame; StaffCtrl.WalkMenu takes any menu
 * found, and no state change is made here.
 */
using UnityEngine;

public class StaffIdleState : IFSMState<StaffStateCtrl>
{
    public void Enter(StaffStateCtrl owner)
    {
        owner.SetDirection(Direction.eFront);
        owner.PlayAnimation("idle");
    }



    public void Execute(StaffStateCtrl owner)
    {

        //看手是否有任务, 
        MenuCtrl menu = owner.GetNextMenu();
        if (menu != null)
        {
            StaffCtrl staffCtrl = owner.GetStaffCtrl();
            Debug.Log("StaffIdleState接单啦~~~ "+menu.iMenuIndex + "  状态："+staffCtrl.eStaffState + " 索引："+staffCtrl.iPosIndex);
            staffCtrl.WalkMenu(menu);
        }

    }

    public void Exit(StaffStateCtrl owner)
    {

    }
}
