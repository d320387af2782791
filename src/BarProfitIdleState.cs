/*
 * Passes straight through: on entry it adds one minute of bar income and switches back to the
 * 60-second busy wait.
 */
using UnityEngine;
public class BarProfitIdleState : IFSMState<BarProfitStateCtrl>
{

    public void Enter(BarProfitStateCtrl owner)
    {
        owner.CalcOneProfit(1);
        owner.fsm.ChangeState(new BarProfitBusyState());
    }

    public void Execute(BarProfitStateCtrl owner)
    {

    }

    public void Exit(BarProfitStateCtrl owner)
    {

    }
}
