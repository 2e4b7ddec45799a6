using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the cut-in sprites of a sword skill's characters. One loader serves several loads;
/// loadCount counts those still running, and Destroy removes the loader once none is.
/// </summary>
public class SwordSkillCutinResourceGetter : MonoBehaviour
{
	public int loadCount;

	public void CreateCutin(string avatarResourceName, Action<Sprite> onLoaded)
	{
		loadCount++;
		StartCoroutine(LoadCutin(avatarResourceName, onLoaded));
	}

	public void Destroy()
	{
		if (loadCount <= 0)
		{
			Destroy(gameObject);
		}
	}

	private IEnumerator LoadCutin(string avatarResourceName, Action<Sprite> onLoaded)
	{
		AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
		yield return StartCoroutine(assetSprite.Create(avatarResourceName, "cutin", ResourceType.character, AssetResourceType.large));
		Sprite sprite = null;
		if (assetSprite.texture2D != null)
		{
			Texture2D texture = assetSprite.texture2D;
			sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
		Destroy(assetSprite);
		loadCount--;
		onLoaded(sprite);
	}
}
