/*
 * Stands facing front and plays idle; it has no transition of its own.
 */
using UnityEngine;

public class MammonIdleState : IFSMState<MammonStateCtrl>
{
    public void Enter(MammonStateCtrl owner)
    {
        owner.SetDirection(Direction.eFront);
        owner.PlayAnimation("idle");
    }

    public void Execute(MammonStateCtrl owner)
    {
        
    }

    public void Exit(MammonStateCtrl owner)
    {

    }

}
