/*
 * Cooks the staff member's current dish. It sends COOK_START, reports progress each frame through
 * COOK_ING, and after the cook time sends COOK_END and moves to StaffCookEndState.
 */
using Lean.Touch;
using System.Collections.Generic;
using UnityEngine;

public class StaffCookingState : IFSMState<StaffStateCtrl>
{
    float stayTime = 5f; //逗留时间
    float enterTime = 0;
    public void Enter(StaffStateCtrl owner)
    {
        //播放动作
        PMenuLevel menuLevel = PlayerInfo.Instance.getHaveMenu(owner.iMenuId);
        PStaffLevel staffLevel = PlayerInfo.Instance.getHaveStaff(owner.iStaffId);

        // Staff speed cuts make_time by that percent: make_time 10 with speed 20 gives 8 seconds.
        // Dividing by 100f keeps the math in floats.
        stayTime = menuLevel.make_time - menuLevel.make_time * (staffLevel.speed / 100f);
        enterTime = Time.time;
        owner.SetDirection(Direction.eFront);
        owner.PlayAnimation("chaocai");


        //以特效的方式弹出菜
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.COOK_START, owner.iPosIndex);

        
    }

    public void Execute(StaffStateCtrl owner)
    {
        // value is the elapsed fraction of the cook time; on the finishing frame it is already
        // above 1.
        Dictionary<string, object> args = new Dictionary<string, object>(){
        {"pos_index", owner.iPosIndex },
        {"value", (Time.time - enterTime) / stayTime},
        };

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.COOK_ING, args);

        //时间结束
        if (Time.time > (enterTime + stayTime))
        {
            Debug.Log("制作完成");

            EffectSoundManager.Instance.playFoodFinishAudio();
            //以特效的方式从框里取出来!
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.COOK_END, owner.iPosIndex);

            owner.fsm.ChangeState(new StaffCookEndState());
        }
    }

    public void Exit(StaffStateCtrl owner)
    {

    }

}
