/*
 * Walks the figure to tsEndPos with the hint hidden. On arrival it shows the hint, sets eEnd so
 * HallCtrl accepts taps, and goes idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MammonWalkEndState : IFSMState<MammonStateCtrl>
{
    public void Enter(MammonStateCtrl owner)
    {
      
        UIHelper.SetActive(false, owner.transform.Find("Hint"));

        owner.PlayAnimation("walk");
     
        owner.MoveDestination(owner.tsEndPos);
    }

    public void Execute(MammonStateCtrl owner)
    {

        // MoveDestination in Enter cleared this flag, so this waits for the new path to finish.
        if (owner.reachedEndOfPath)
        {
            
            UIHelper.SetActive(true, owner.transform.Find("Hint"));

            owner.eMammonState = MammonState.eEnd;
            //等待点击
            owner.fsm.ChangeState(new MammonIdleState());
        }
    }

    public void Exit(MammonStateCtrl owner)
    {

    }

}
