/*
 * Holds the solicit progress bar's state and widgets; the idle and busy states read and write
 * iProgress, the fill image and the label directly. Init creates the FSM in the full idle state,
 * and Update runs the FSM only after Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class SolicitStateCtrl : MonoBehaviour 
{
    [System.NonSerialized]
    [HideInInspector]
    public FSM<SolicitStateCtrl> fsm;

    /// <summary>
    /// With the busy state's 20-second step, the default of 15 fills the bar in 300 seconds.
    /// </summary>
    [HideInInspector]
    public int iMaxProgress = 15;   // 条件目标


    [HideInInspector]
    public Transform tsHandOpt;
    [HideInInspector]
    public Transform tsAutoOpt;

    [HideInInspector]
    public Image m_ProgressClick;
    [HideInInspector]
    public Text m_TextClick;

    [HideInInspector]
    public int iProgress;
    [HideInInspector]
    public Solicit eSolicit;

    void Awake()
    {

        tsHandOpt = transform.Find("HandOpt");

        tsAutoOpt = transform.Find("AutoOpt");

        m_ProgressClick = transform.Find("Bg/m_ProgressClick").GetComponent<Image>();
        m_TextClick = transform.Find("Bg/m_TextClick").GetComponent<Text>();

        // The auto option is visible even before Init.
        ShowSolicit(true, false);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    public void Init()
    {

        fsm = new FSM<SolicitStateCtrl>(this);
        fsm.ChangeState(new SolicitIdleState());
    }



    void Update () 
    {
        if (fsm != null)
        {
            fsm.Update();
        }
	}

    void LateUpdate()
    {

    }



    public void Hide()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    void OnDestroy()
    {

    }

    // 显示自动或手动接单
    public void ShowSolicit(bool auto_opt, bool hand_opt)
    {
        // The two flags are independent, so both options can be shown or both hidden.
        UIHelper.SetActive(auto_opt, tsAutoOpt);
        UIHelper.SetActive(hand_opt, tsHandOpt);
    }
}
