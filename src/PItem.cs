/// <summary>
/// One item row: an id, a name, a category number and a placement position type.
/// </summary>
public class PItem
{
    ///<summary>物品标识</summary>
    public int id;

    ///<summary>物品名称</summary>
    public string name;

    ///<summary>物品类型</summary>
    public int category;

    ///<summary>摆放位置类型</summary>
    public int pos_index;
}
