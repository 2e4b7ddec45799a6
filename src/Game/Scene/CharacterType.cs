namespace Game.Scene
{
	/// <summary>
	/// character_type sent with a weapon category enhance: 1 the hero, any other value an NPC.
	/// </summary>
	public class CharacterType
	{
		public const int CharacterHeroType = 1;
		public const int CharacterNPCType = 2;
	}
}
