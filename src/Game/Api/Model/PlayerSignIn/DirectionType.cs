/*
 * Numbering starts at swf = 1, so the default value 0 has no named member.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public enum DirectionType
	{
		swf = 1,
		utage,
		efyui
	}
}
