/*
 * Seats the guest on its stool and sets the facing from the stool's side. It then plays the
 * "zhaoshou" clip and announces an order call carrying the guest's slot index; it does no work per
 * frame.
 */
using UnityEngine;
/// <summary>
/// 叫人点单
/// </summary>
public class VisitorCallMenuState : IFSMState<VisitorStateCtrl>
{
    int iTableIndex;
    int iStoolIndex;
    public VisitorCallMenuState(int table_index, int stool_index)
    {
        iTableIndex = table_index;
        iStoolIndex = stool_index;
    }
    public void Enter(VisitorStateCtrl owner)
    {
        // eNone stops LateUpdate from moving the guest while seated.
        owner.eVisitorWalkState = VisitorWalkState.eNone;
        // Stool 0 gives the sit-left view and stool 1 the sit-right view; any other index keeps
        // the current facing.
        switch (iStoolIndex)
        {
            case 0:
                owner.SetDirection(Direction.eSitLeft);
                break;
            case 1:
                owner.SetDirection(Direction.eSitRight);
                break;
        }
        owner.PlayAnimation("zhaoshou");
        TableCtrl table_ctrl = owner.GetNextTable(iTableIndex);
        // If the table is not found, the guest is not snapped into place and no call is sent.
        if (table_ctrl != null)
        {
            Arrow arrow = table_ctrl.GetVisitor(iStoolIndex);
            owner.gameObject.transform.position = arrow.transform.position;
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_CALL_MENU, owner.iPosIndex);
        }
    }

    /// <summary>
    /// Nothing here leaves this state; the change has to come from outside.
    /// </summary>
    public void Execute(VisitorStateCtrl owner)
    {

    }

    public void Exit(VisitorStateCtrl owner)
    {

    }
}
