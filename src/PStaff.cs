/// <summary>
/// Holds one cfg_pstaff row, looked up by id through TableManager.
/// </summary>
public class PStaff
{
	public int id;
	public string name;
	public string desc;
	public string pic;
	public int pos_index;
}
