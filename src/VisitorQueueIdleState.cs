/*
 * Holds a guest in the queue and steps it forward one slot at a time until it reaches
 * iQueueEndIndex; a guest at slot 0 claims a stool while tableManage has free ones queued.
 */
using UnityEngine;
/// <summary>
/// 排队空闲状态
/// </summary>
public class VisitorQueueIdleState : IFSMState<VisitorStateCtrl>
{
    public void Enter(VisitorStateCtrl owner)
    {
        owner.eVisitorWalkState = VisitorWalkState.eQueue;
        owner.PlayAnimation("idle");
        if (owner.iQueueCurIndex == -1)
        {
            // QueuePosArr.Length is one past the last slot, so the first step targets the last
            // real slot.
            owner.iQueueCurIndex = owner.QueuePosArr.Length;
        }
    }

    /// <summary>
    /// 进入队列去下一个位置
    /// </summary>
    /// <param name="owner"></param>
    public void Execute(VisitorStateCtrl owner)
    {
        // Example: with four slots and end index 1, the guest walks to slots 3, 2 and 1, then
        // stays put.
        if (owner.iQueueCurIndex > owner.iQueueEndIndex)
        {
            owner.PlayAnimation("walk");
            owner.fsm.ChangeState(new VisitorQueueWalkState(owner.iQueueCurIndex - 1));
        }
        else
        {
            if (owner.iQueueCurIndex == 0 && SingletonForMono<HallCtrl>.Instance.tableManage.StoolIndexQueue.Count > 0)
            {
                owner.GetVisitorCtrl().RunStool();
            }
        }
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
