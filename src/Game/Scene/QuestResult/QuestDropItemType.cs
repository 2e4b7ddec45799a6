namespace Game.Scene.QuestResult
{
	/// <summary>
	/// quest_drop_item_type of a battle drop; the codes of the reward types.
	/// </summary>
	public enum QuestDropItemType
	{
		MATERIAL = 2,
		EVOLUTION_MATERIAL = 4,
		CHARACTER = 9
	}
}
