/// <summary>
/// Trigger added to an effect's parameters: none, appearing, continuing, being hit, vanishing.
/// </summary>
public enum EfyuiOption
{
	NONE = 0,
	INVOKE,
	CONTINUE,
	DAMAGE,
	BREAK
}
