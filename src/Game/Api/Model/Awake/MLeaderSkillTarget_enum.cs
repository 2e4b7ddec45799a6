/*
 * ID, mLeaderSkillID, targetType and targetValue map to ordinals 0 through 3.
 */
namespace Game.Api.Model.Awake
{
	public enum MLeaderSkillTarget_enum
	{
		ID,
		mLeaderSkillID,
		targetType,
		targetValue
	}
}
