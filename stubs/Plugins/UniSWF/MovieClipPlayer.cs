// Stand-in for uniSWF: the player's shared settings and the loader holding the asset bundles that carry swf files.
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.swf
{
	public static class MovieClipPlayer
	{
		public static object swfProfile;

		public static BuiltinResourceLoader rootResourceLoader = new BuiltinResourceLoader();

		// No swf file is parsed here (clips are built blank), so there is no cached swf data to
		// release in these two.
		public static void unloadSwf(string swfName)
		{
		}

		public static void clearContextCache()
		{
		}
	}

	/// <summary>
	/// The asset bundles in which swf files are looked up, in the order they were added.
	/// </summary>
	public class BuiltinResourceLoader
	{
		public readonly List<AssetBundle> bundles = new List<AssetBundle>();

		public void addAssetBundle(AssetBundle bundle)
		{
			if (!bundles.Contains(bundle))
			{
				bundles.Add(bundle);
			}
		}

		public void removeAssetBundle(AssetBundle bundle)
		{
			bundles.Remove(bundle);
		}
	}
}
