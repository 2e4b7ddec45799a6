using System.Collections;

/// <summary>
/// The loader the screens add for one asset bundle: GetAsset loads it through AssetBundleGetter
/// (the pool, the local cache or the server) and leaves it in assetBundle.
/// </summary>
public class AssetGetter : AssetBundleGetter
{
	public IEnumerator GetAsset(string resourceName, string assetResourceName, ResourceType resourceType)
	{
		return LoadAssetBundle(resourceName, assetResourceName, resourceType);
	}
}
