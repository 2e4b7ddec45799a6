// Stand-in for the Google Play Games achievements connection: this host has no such service, so the connection never opens.
using Game.Events;

/// <summary>
/// Connection to the achievements service. Every change of the connection state is announced
/// with the "AchievementStatusChanged" event; unlocking needs a connection.
/// </summary>
public class AchievementsManager
{
	private static AchievementsManager instance;

	public bool isConnect;

	public static AchievementsManager Instance()
	{
		if (instance == null)
		{
			instance = new AchievementsManager();
		}
		return instance;
	}

	/// <summary>
	/// Tries to sign in again; there is no service here, so the state stays disconnected.
	/// </summary>
	public void ReConnect()
	{
		SetConnect(false);
	}

	public void DisConnect()
	{
		SetConnect(false);
	}

	public void UnLock(string key)
	{
		if (!isConnect)
		{
			MyDebug.Log("achievement " + key + " not unlocked: not connected");
		}
	}

	public void DisplayAchievement()
	{
		if (!isConnect)
		{
			MyDebug.Log("achievements not shown: not connected");
		}
	}

	private void SetConnect(bool connect)
	{
		isConnect = connect;
		EngineEventManager.GetInstance().DispatchEvent(new EngineEvent("AchievementStatusChanged"));
	}
}
