/// <summary>
/// One exchange row: an id, a name, an integer gold amount and an icon string.
/// </summary>
public class PExchange
{
    ///<summary>标识</summary>
    public int id;

    ///<summary>名称</summary>
    public string name;

    ///<summary>金币</summary>
    public int gold;

    ///<summary>图标</summary>
    public string icon;
}
