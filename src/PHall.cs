/// <summary>
/// One hall row that links an id and a name to an integer floor level.
/// </summary>
public class PHall
{
    ///<summary>标识</summary>
    public int id;

    ///<summary>名称</summary>
    public string name;

    ///<summary>楼层</summary>
    public int level;
}
