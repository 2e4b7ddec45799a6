namespace Game.Scene
{
	/// <summary>
	/// Render layers, cast to int for GameObject.layer. BattleUI is layer 12, the one the battle
	/// popups use.
	/// </summary>
	public enum GameLayer
	{
		Default = 0,
		Popup = 5,
		BattleUI = 12
	}
}
