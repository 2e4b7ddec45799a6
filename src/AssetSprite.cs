using System.Collections;
using UnityEngine;

/// <summary>
/// Loads an image from an asset bundle into texture2D and, when a target is given, shows it there
/// as a sprite. assetResourceName names the image in the bundle; AssetResourceType.mainAsset takes
/// the bundle's main asset.
/// </summary>
public class AssetSprite : AssetTexture
{
	public IEnumerator Create(string resourceName, string assetResourceName, ResourceType resourceType, AssetResourceType assetResourceType = AssetResourceType.mainAsset)
	{
		assetGetter = gameObject.AddComponent<AssetGetter>();
		yield return StartCoroutine(assetGetter.GetAsset(resourceName, assetResourceName, resourceType));
		Destroy(assetGetter);
		AssetBundle assetBundle = assetGetter.assetBundle;
		if (assetBundle == null)
		{
			yield break;
		}
		if (assetResourceType == AssetResourceType.mainAsset)
		{
			texture2D = assetBundle.mainAsset as Texture2D;
		}
		if (texture2D == null)
		{
			texture2D = assetBundle.Load(assetResourceName, typeof(Texture2D)) as Texture2D;
		}
	}

	public IEnumerator Create(string resourceName, string assetResourceName, ResourceType resourceType, AssetResourceType assetResourceType, UI2DSprite target)
	{
		yield return StartCoroutine(Create(resourceName, assetResourceName, resourceType, assetResourceType));
		if (target != null && texture2D != null)
		{
			target.sprite2D = CreateSprite();
		}
	}

	public IEnumerator Create(string resourceName, string assetResourceName, ResourceType resourceType, AssetResourceType assetResourceType, SpriteRenderer target)
	{
		yield return StartCoroutine(Create(resourceName, assetResourceName, resourceType, assetResourceType));
		if (target != null && texture2D != null)
		{
			target.sprite = CreateSprite();
		}
	}

	private Sprite CreateSprite()
	{
		return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
	}
}
