namespace Game.Scene.Friend
{
	/// <summary>
	/// Which friend requests a list shows: those received or those sent.
	/// </summary>
	public enum FriendStatus
	{
		Receive,
		Send
	}
}
