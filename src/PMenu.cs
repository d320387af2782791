/// <summary>
/// Holds one cfg_pmenu row, looked up by id through TableManager.
/// </summary>
public class PMenu
{
	public int id;
	public string name;
	public string desc;
	public int baseId;
	public int default_level;
	public string pic;
}
