/*
 * Walks the figure back to tsStartPos with the hint hidden, then goes idle. eMammonState is reset
 * to eNone, so taps are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MammonWalkStartState : IFSMState<MammonStateCtrl>
{
    public void Enter(MammonStateCtrl owner)
    {

        UIHelper.SetActive(false, owner.transform.Find("Hint"));

        owner.eMammonState = MammonState.eNone;

        owner.PlayAnimation("walk");

        owner.MoveDestination(owner.tsStartPos);
    }

    public void Execute(MammonStateCtrl owner)
    {
        if (owner.reachedEndOfPath)
        {
            //到达位置
            owner.fsm.ChangeState(new MammonIdleState());
        }
    }

    public void Exit(MammonStateCtrl owner)
    {

    }

}
