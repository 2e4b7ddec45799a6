namespace Game.Scene
{
	/// <summary>
	/// Party slot of a character (partyPosition); slot 0 is the leader.
	/// </summary>
	public class PlayerCharacterPosition
	{
		public const int Leader = 0;
	}
}
