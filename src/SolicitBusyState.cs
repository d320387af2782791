/*
 * Refills the solicit bar from zero, one step every 20 seconds, up to iMaxProgress, showing the
 * hand option instead of the auto one. At 15 steps this takes 300 seconds.
 */
using UnityEngine;

public class SolicitBusyState : IFSMState<SolicitStateCtrl>
{
    private float stayTime = 20; //每隔20秒增加进度
    float enterTime = 0;
    public void Enter(SolicitStateCtrl owner)
    {
        owner.eSolicit = Solicit.eBusy;
        owner.iProgress = 0;
        enterTime = Time.time;
        owner.m_ProgressClick.fillAmount = 0f;
        owner.m_TextClick.text = string.Format("0/{0}", owner.iMaxProgress);

        owner.ShowSolicit(false, true);
    }

    public void Execute(SolicitStateCtrl owner)
    {
        //时间结束
        if (Time.time > (enterTime + stayTime))
        {
            if (owner.iProgress < owner.iMaxProgress)
            {
                owner.iProgress++;
                // 1f * forces float division: 3 of 15 gives 0.2 rather than integer 0.
                owner.m_ProgressClick.fillAmount = (1f * owner.iProgress / owner.iMaxProgress);
                owner.m_TextClick.text = string.Format("{0}/{1}", owner.iProgress, owner.iMaxProgress);
                // The timer restarts only after a step, so at full the bar stops and the state
                // stays here.
                enterTime = Time.time;
            }
            
        }
    }

    public void Exit(SolicitStateCtrl owner)
    {

    }

}
