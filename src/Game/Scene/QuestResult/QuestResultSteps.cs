namespace Game.Scene.QuestResult
{
	/// <summary>
	/// Step of the quest result screen that the next tap acts on.
	/// </summary>
	public enum QuestResultSteps
	{
		Default,
		PlayerLevelUp,
		PlayerLevelUpAfter,
		ItemCard,
		HunterQuest,
		StageCleared,
		AllCompleted
	}
}
