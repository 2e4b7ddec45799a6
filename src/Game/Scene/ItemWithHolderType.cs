namespace Game.Scene
{
	/// <summary>
	/// Who may equip an item (its selfOrNPCOrCommon): 1 the player's own characters, 2 NPCs,
	/// anything else everyone.
	/// </summary>
	public enum ItemWithHolderType
	{
		AllTypes = 0,
		CertainPlayer = 1,
		CertainNPC = 2
	}
}
