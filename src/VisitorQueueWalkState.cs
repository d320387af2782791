/*
 * Moves the guest in a straight line to one queue slot. On arrival it chains another walk one slot
 * forward, or settles back into VisitorQueueIdleState once the end index is reached.
 */
using UnityEngine;
/// <summary>
/// 凳子排队后移状态
/// </summary>
public class VisitorQueueWalkState : IFSMState<VisitorStateCtrl>
{
    int iQueueCurIndex;
    public VisitorQueueWalkState(int _iQueueCurIndex)
    {
        iQueueCurIndex = _iQueueCurIndex;
    }
    public void Enter(VisitorStateCtrl owner)
    {
        owner.iQueueCurIndex = iQueueCurIndex;
        // MoveQueueWalk clears reachedEndOfPath, so arrival at the previous slot does not end this
        // step at once; the movement itself happens in LateUpdate's eQueue branch.
        owner.MoveQueueWalk(owner.QueuePosArr[owner.iQueueCurIndex].transform);
    }

    public void Execute(VisitorStateCtrl owner)
    {
        if (owner.reachedEndOfPath)
        {
            if (owner.iQueueCurIndex > owner.iQueueEndIndex)
            {
                owner.fsm.ChangeState(new VisitorQueueWalkState(owner.iQueueCurIndex - 1));
            }
            else
            {
                owner.fsm.ChangeState(new VisitorQueueIdleState());
            }
        }
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
