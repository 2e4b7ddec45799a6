// Stand-in for NGUI: atlases (named sprites on one material) and bitmap fonts.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	UIAtlas mReplacement;
	Dictionary<string, UISpriteData> mBlanks = new Dictionary<string, UISpriteData>();

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set { material = value; }
	}

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = value != this ? value : null; }
	}

	/// <summary>
	/// The sprite of that name, or null. The atlas art is not here: an atlas holding no sprite data
	/// stands for missing art and gives a blank sprite for any name asked for.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		if (mReplacement != null)
			return mReplacement.GetSprite(name);
		List<UISpriteData> list = mSprites;
		foreach (UISpriteData sd in list)
			if (sd != null && sd.name == name)
				return sd;
		if (list.Count > 0)
			return null;
		UISpriteData blank;
		if (!mBlanks.TryGetValue(name, out blank))
		{
			blank = new UISpriteData();
			blank.name = name;
			mBlanks[name] = blank;
		}
		return blank;
	}
}

public class UIFont : MonoBehaviour
{
}
