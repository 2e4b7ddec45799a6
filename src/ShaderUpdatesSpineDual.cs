/// <summary>
/// A coloured outline around a Spine character, size times its outline width, at alpha.
/// </summary>
public class ShaderUpdatesSpineDual : ShaderUpdatesSpine
{
	public float size = 1f;

	protected override string ShaderName
	{
		get { return "Custom/SkeletonDual"; }
	}
}
