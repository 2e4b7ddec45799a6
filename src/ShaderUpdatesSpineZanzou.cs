/// <summary>
/// Afterimages of a Spine character, one every interval seconds, in color at alpha.
/// </summary>
public class ShaderUpdatesSpineZanzou : ShaderUpdatesSpine
{
	public float interval;

	protected override string ShaderName
	{
		get { return "Custom/SkeletonZanzou"; }
	}
}
