/// <summary>
/// Holds one cfg_ptarget row, looked up by id through TableManager.
/// </summary>
public class PTarget
{
	public int id;
	public int type;
	public string desc;
	public int num;
	public int value;
	public int gold;
}
