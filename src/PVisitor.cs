/// <summary>
/// Holds one cfg_pvisitor row, looked up by id through TableManager.
/// </summary>
public class PVisitor
{
	public int id;
	public string name;
	public string desc;
	public string prefab_name;
}
