/// <summary>
/// Holds one cfg_pstafflevel row, looked up by id through TableManager.
/// </summary>
public class PStaffLevel
{
	public int id;
	public int staff_id;
	public int level;
	public int gold;
	public int red_envelope;
	public int speed;
}
