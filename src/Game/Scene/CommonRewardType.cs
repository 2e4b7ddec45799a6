namespace Game.Scene
{
	/// <summary>
	/// reward_type of a login bonus; the codes of the reward types (9 is a character).
	/// </summary>
	public enum CommonRewardType
	{
		Unit = 9
	}
}
