/// <summary>
/// One item category row: an integer id and its name.
/// </summary>
public class PItemCate
{
    ///<summary>标识</summary>
    public int id;

    ///<summary>名称</summary>
    public string name;
}
