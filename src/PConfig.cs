/// <summary>
/// One key–value config row: an integer id, with both key and value kept as strings.
/// </summary>
public class PConfig
{
    ///<summary>标识</summary>
    public int id;

    ///<summary>键</summary>
    public string key;

    ///<summary>值</summary>
    public string value;
}
