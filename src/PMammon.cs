/// <summary>
/// Holds one cfg_pmammon row, looked up by id through TableManager.
/// </summary>
public class PMammon
{
	public int id;
	public string name;
	public string desc;
	public int pos_index;
}
