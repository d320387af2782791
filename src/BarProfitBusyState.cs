/*
 * Shows the stored bar profit, waits 60 seconds, then hands over to BarProfitIdleState, which adds
 * one minute of income and comes back here.
 */
using UnityEngine;
public class BarProfitBusyState : IFSMState<BarProfitStateCtrl>
{
    private float stayTime = 60; //逗留时间
    float enterTime = 0;
    public void Enter(BarProfitStateCtrl owner)
    {
        enterTime = Time.time;
        owner.SetText();
    }

    public void Execute(BarProfitStateCtrl owner)
    {
        //时间结束
        if (Time.time > (enterTime + stayTime))
        {
            owner.fsm.ChangeState(new BarProfitIdleState());
        }
    }

    public void Exit(BarProfitStateCtrl owner)
    {

    }

}
