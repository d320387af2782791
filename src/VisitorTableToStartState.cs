/*
 * Walks a finished guest by path back to the hall's start point. On arrival it releases the
 * guest's VisitorCtrl through visitorManage and restarts it from VisitorIdleState, which puts it
 * at the back of the queue.
 */
using UnityEngine;
/// <summary>
/// 去点餐台
/// </summary>
public class VisitorTableToStartState : IFSMState<VisitorStateCtrl>
{
    public void Enter(VisitorStateCtrl owner)
    {
        owner.eVisitorWalkState = VisitorWalkState.ePath;
        owner.PlayAnimation("walk");
        // A fixed order of 100 while leaving; ePath movement never updates sorting, so the value
        // holds until another state changes it.
        owner.gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 100;
        owner.MoveDestination(SingletonForMono<HallCtrl>.Instance.visitorManage.tsStartPos);
    }

    public void Execute(VisitorStateCtrl owner)
    {
        if (owner.reachedEndOfPath)
        {
            VisitorCtrl visitor_ctrl = owner.GetVisitorCtrl();
            if(visitor_ctrl!=null)
            {
                SingletonForMono<HallCtrl>.Instance.visitorManage.ClearVisitor(visitor_ctrl);
                owner.fsm.ChangeState(new VisitorIdleState()); // 从空闲开始
            }
        }
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
