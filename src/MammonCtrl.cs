/*
 * Fortune figure that walks between two points through a MammonStateCtrl state machine. Init
 * stores the figure's id, slot and endpoints, and starts the state controller with 2f and the same
 * slot and endpoints. RunWalkEnd credits slot 0 with addWealthGod and slot 1 with addStar, then
 * switches to the walk-end state; RunWalkStart switches to the walk-start state.
 */
using UnityEngine;

public class MammonCtrl : MonoBehaviour 
{
	MammonStateCtrl pMammonStateCtrl;
	public int iId;
	public int iPosIndex;
	Transform tsStartPos;
	Transform tsEndPos;

    void Awake()
    {
		this.pMammonStateCtrl = transform.GetComponent<MammonStateCtrl> ();
    }

	void OnDestroy()
	{

	}
	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Init(PMammon pMammon, int pos_index, Transform startPos, Transform endPos)
	{
		this.iId = pMammon.id;
		this.iPosIndex = pos_index;
		this.tsStartPos = startPos;
		this.tsEndPos = endPos;

		this.pMammonStateCtrl.Init (2f, pos_index, startPos, endPos);
	}

	public void RunWalkEnd()
	{
		if (iPosIndex == 0) 
		{
			PlayerInfo.Instance.addWealthGod ();
		}
		else if (iPosIndex == 1) 
		{
			PlayerInfo.Instance.addStar ();
		}
		pMammonStateCtrl.fsm.ChangeState (new MammonWalkEndState ());
	}

	public void RunWalkStart()
	{
		pMammonStateCtrl.fsm.ChangeState (new MammonWalkStartState ());
	}
}
