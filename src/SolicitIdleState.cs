/*
 * Shows the solicit bar full, with iProgress at iMaxProgress, the auto option visible and the hand
 * option hidden.
 */
using UnityEngine;

public class SolicitIdleState : IFSMState<SolicitStateCtrl>
{
    public void Enter(SolicitStateCtrl owner)
    {
        owner.eSolicit = Solicit.eIdle;

        owner.iProgress = owner.iMaxProgress;
        owner.m_ProgressClick.fillAmount = 1f;
        owner.m_TextClick.text = string.Format("{0}/{1}", owner.iMaxProgress, owner.iMaxProgress);

        owner.ShowSolicit(true, false);
    }

    public void Execute(SolicitStateCtrl owner)
    {

    }

    public void Exit(SolicitStateCtrl owner)
    {

    }
}
