/// <summary>
/// Holds one cfg_pitemlevel row, looked up by id through TableManager.GetPItemLevelByKey.
/// </summary>
public class PItemLevel
{
	public int id;
	public int category;
	public int item_id;
	public string name;
	public int level;
	public int is_unlock;
	public int unlock_gold;
	public int red_envelope;
	public int limit_gold;
	public int income_gold;
	public string pic;
	public string desc;
}
