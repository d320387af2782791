/*
 * State of one seat: whether it is occupied, its ids, and a count drawn per instance with the
 * integer Random.Range, so from 200 to 799.
 */
using UnityEngine;

public class StoolData
{
    public bool             bHavePerson;            //座位上有没有人

    public int              iStoolDataIndex = -1;   //座位的唯一标识

    public int              iTableIndex = -1;       //第几张桌子 座位属于哪张桌子

    public int              iStoolIndex = -1;       //哪个座位 左边还是右边

    public int              iMenuId     = -1;       //菜单ID

    public int              iVisitorIndex = -1;     //客人ID

    public int              iRandomCount = UnityEngine.Random.Range(200, 800);  //菜单上随机计数
}
