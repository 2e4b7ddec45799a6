/// <summary>
/// How a character stands to the player in battle and on the friend screens.
/// </summary>
public enum FriendType
{
	MyPlayer,
	Hero = MyPlayer,
	Friend,
	NPC,
	NotFriend
}
