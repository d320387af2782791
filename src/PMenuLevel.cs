/// <summary>
/// Holds one cfg_pmenulevel row, looked up by id through TableManager.
/// </summary>
public class PMenuLevel
{
	public int id;
	public int menu_id;
	public int level;
	public int out_gold;
	public int red_envelope;
	public int in_gold;
	public int make_time;
}
