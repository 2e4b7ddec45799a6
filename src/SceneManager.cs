using UnityEngine;

/// <summary>
/// Loads the game's scenes: the splash, the main screens and the battle.
/// </summary>
public class SceneManager
{
	private static SceneManager instance;

	public static SceneManager GetInstance()
	{
		if (instance == null)
		{
			instance = new SceneManager();
		}
		return instance;
	}

	public void LoadSplash()
	{
		Application.LoadLevel("Splash");
	}

	public void LoadMain()
	{
		Application.LoadLevel("Main");
	}

	public void LoadGaldetra()
	{
		Application.LoadLevel("Galdetra");
	}
}
