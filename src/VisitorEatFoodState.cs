/*
 * Lets the guest eat for a fixed time, then frees its stool, reports the meal as finished and
 * walks it out.
 */
using UnityEngine;
/// <summary>
/// 吃食物状态
/// </summary>
public class VisitorEatFoodState : IFSMState<VisitorStateCtrl>
{
    /// <summary>
    /// Seconds, counted from Time.time at Enter. Example: a guest who enters at 12.0 leaves on the
    /// first frame after 17.0.
    /// </summary>
    float stayTime = 5;
    float enterTime;
    public void Enter(VisitorStateCtrl owner)
    {
        enterTime = Time.time;
        owner.PlayAnimation("chifan");
    }

    public void Execute(VisitorStateCtrl owner)
    {
        if (Time.time > enterTime + stayTime)
        {
            VisitorCtrl visitor_ctrl = owner.GetVisitorCtrl();
            TableCtrl table_ctrl = owner.GetNextTable(visitor_ctrl.pStoolData.iTableIndex);
            // The seat is cleared before the notification goes out and before the state changes.
            table_ctrl.ClearSitPos(visitor_ctrl.pStoolData.iStoolIndex);

            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, visitor_ctrl.pStoolData);
            owner.fsm.ChangeState(new VisitorTableToStartState());
        }
    }

    public void Exit(VisitorStateCtrl owner)
    {
    }
}
