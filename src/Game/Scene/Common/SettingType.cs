namespace Game.Scene.Common
{
	/// <summary>
	/// A player setting; Setting maps each one to its own PlayerPrefs key.
	/// </summary>
	public enum SettingType
	{
		BattleLog,
		BGM,
		VOICE,
		Notice,
		SE,
		CharacterCheck,
		WeaponCheck,
		ArmorCheck,
		AccessoryCheck,
		PushAccess
	}
}
