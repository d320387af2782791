/*
 * Walks a guest by path to its assigned stool and, on arrival, hands over to VisitorCallMenuState
 * with the same table and stool.
 */
using System;
using UnityEngine;
/// <summary>
/// 前往桌子状态
/// </summary>
public class VisitorWalkTableState : IFSMState<VisitorStateCtrl>
{
    int iTableIndex;
    int iStoolIndex;
    public VisitorWalkTableState(int table_index,int stool_index)
    {
        iTableIndex = table_index;
        iStoolIndex = stool_index;
    }
    public void Enter(VisitorStateCtrl owner)
    {
        owner.eVisitorWalkState = VisitorWalkState.ePath;
        owner.PlayAnimation("walk");
        TableCtrl table_ctrl = owner.GetNextTable(iTableIndex);
        // If no table is found, no route is requested.
        if (table_ctrl != null)
        {
            Arrow arrow = table_ctrl.GetVisitor(iStoolIndex);
            owner.MoveDestination(arrow.transform);
        }
    }

    public void Execute(VisitorStateCtrl owner)
    {
        // ePath movement leaves sorting alone, so depth is set here on every frame; for example, y
        // 0.5 gives order -50.
        owner.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = Convert.ToInt32(owner.transform.position.y * -100);
        if (owner.reachedEndOfPath)
        {
            owner.fsm.ChangeState(new VisitorCallMenuState(iTableIndex, iStoolIndex));
        }
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
