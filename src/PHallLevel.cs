/// <summary>
/// One hall level row giving a floor's total experience and required experience.
/// </summary>
public class PHallLevel
{
    ///<summary>标识</summary>
    public int id;

    ///<summary>楼层</summary>
    public int level;

    ///<summary>总经验</summary>
    public int total_exp;

    ///<summary>要求经验</summary>
    public int require_exp;
}
