/*
 * Plays the "xiuxian" clip while the guest is seated; nothing here leaves the state, so the change
 * must come from outside.
 */
using UnityEngine;
/// <summary>
/// 等待食物状态
/// </summary>
public class VisitorWaitFoodState : IFSMState<VisitorStateCtrl>
{
    public void Enter(VisitorStateCtrl owner)
    {
        owner.PlayAnimation("xiuxian");
    }

    public void Execute(VisitorStateCtrl owner)
    {
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
