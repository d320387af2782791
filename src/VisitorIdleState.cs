/*
 * Sends a returning guest to the back of the queue: it faces right, plays idle, marks no queue
 * slot and hands over at once to VisitorQueueIdleState.
 */
using UnityEngine;
/// <summary>
/// 空闲状态
/// </summary>
public class VisitorIdleState : IFSMState<VisitorStateCtrl>
{
    public void Enter(VisitorStateCtrl owner)
    {
        owner.eVisitorWalkState = VisitorWalkState.eQueue;
        owner.SetDirection(Direction.eRight);
        owner.PlayAnimation("idle");
        // -1 tells VisitorQueueIdleState to place the guest past the last queue slot.
        owner.iQueueCurIndex = -1;
        owner.fsm.ChangeState(new VisitorQueueIdleState());
    }
    public void Execute(VisitorStateCtrl owner)
    {

    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
