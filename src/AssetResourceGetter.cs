using System.Collections;
using UnityEngine;

/// <summary>
/// The images a battle character shows outside its Spine body: the order icon on the order bar,
/// its picture on the battle panel and the cut-in of its sword skill, all taken from the
/// character's bundle.
/// </summary>
public class AssetResourceGetter : MonoBehaviour
{
	public Sprite order;
	public Sprite panel;
	public Texture cutin;

	private Texture2D loadedTexture;

	public IEnumerator Create(string avatarResourceName)
	{
		yield return StartCoroutine(LoadTexture(avatarResourceName, AssetResourceType.order.ToString(), AssetResourceType.order));
		order = CreateSprite(loadedTexture);
		yield return StartCoroutine(LoadTexture(avatarResourceName, AssetResourceType.medium.ToString(), AssetResourceType.medium));
		panel = CreateSprite(loadedTexture);
		yield return StartCoroutine(LoadTexture(avatarResourceName, "cutin", AssetResourceType.large));
		cutin = loadedTexture;
	}

	private IEnumerator LoadTexture(string avatarResourceName, string assetResourceName, AssetResourceType assetResourceType)
	{
		AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
		yield return StartCoroutine(assetSprite.Create(avatarResourceName, assetResourceName, ResourceType.character, assetResourceType));
		loadedTexture = assetSprite.texture2D;
		Destroy(assetSprite);
	}

	private static Sprite CreateSprite(Texture2D texture)
	{
		if (texture == null)
		{
			return null;
		}
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
