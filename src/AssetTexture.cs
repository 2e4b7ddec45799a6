using UnityEngine;

/// <summary>
/// Base of the loaders that take an image out of an asset bundle: the bundle loader in use and
/// the texture taken.
/// </summary>
public class AssetTexture : MonoBehaviour
{
	protected AssetGetter assetGetter;

	public Texture2D texture2D;
}
