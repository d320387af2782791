/// <summary>
/// Holds one cfg_pspeak row, looked up by id through TableManager.
/// </summary>
public class PSpeak
{
	public int id;
	public int category;
	public string content;
}
