/*
 * Holds the coins and red packets that one finished guest left at a stool. SetData sets them, and
 * PayManage sums them at pickup and then destroys the object.
 */
using UnityEngine;

public class PayCtrl : MonoBehaviour {

	public int					iStoolDataIndex;
	public int 					iGold;
	public int 					iRedPacket;
	void Awake () {
	}

	private void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(int stool_data_index, int gold, int red_packet)
	{
		iStoolDataIndex = stool_data_index;
		iGold = gold;
		iRedPacket = red_packet;
		Debug.LogWarningFormat("客人给了：{0} 钱 和 {1} 红包", iGold, iRedPacket);
	}

}
