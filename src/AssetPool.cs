using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset bundles loaded so far, per resource type and name, so a bundle is downloaded once
/// and reused. Removing an entry does not unload the bundle; the caller does that.
/// </summary>
public class AssetPool
{
	private static Dictionary<ResourceType, Dictionary<string, AssetBundle>> pool = new Dictionary<ResourceType, Dictionary<string, AssetBundle>>();

	public static void Add(ResourceType resourceType, string resourceName, AssetBundle assetBundle)
	{
		GetBundles(resourceType)[resourceName] = assetBundle;
	}

	public static bool Contains(ResourceType resourceType, string resourceName)
	{
		return GetBundles(resourceType).ContainsKey(resourceName);
	}

	/// <summary>
	/// The pooled bundle, or null when there is none.
	/// </summary>
	public static AssetBundle Get(ResourceType resourceType, string resourceName)
	{
		AssetBundle assetBundle;
		GetBundles(resourceType).TryGetValue(resourceName, out assetBundle);
		return assetBundle;
	}

	public static void Remove(ResourceType resourceType, string resourceName)
	{
		GetBundles(resourceType).Remove(resourceName);
	}

	/// <summary>
	/// Unloads every pooled bundle of the type, with the objects taken from them, and empties
	/// that part of the pool.
	/// </summary>
	public static void DisposeByResourceType(ResourceType resourceType)
	{
		Dictionary<string, AssetBundle> bundles = GetBundles(resourceType);
		foreach (AssetBundle assetBundle in bundles.Values)
		{
			if (assetBundle != null)
			{
				assetBundle.Unload(true);
			}
		}
		bundles.Clear();
	}

	private static Dictionary<string, AssetBundle> GetBundles(ResourceType resourceType)
	{
		Dictionary<string, AssetBundle> bundles;
		if (!pool.TryGetValue(resourceType, out bundles))
		{
			bundles = new Dictionary<string, AssetBundle>();
			pool.Add(resourceType, bundles);
		}
		return bundles;
	}
}
