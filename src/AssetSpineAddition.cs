using System.Collections;
using UnityEngine;

/// <summary>
/// Puts the weapon on a Spine character that already exists (one taken from a cache, or an enemy
/// copy): loads the weapon atlas when needed and sets the weapon attachments.
/// </summary>
public class AssetSpineAddition : MonoBehaviour
{
	public IEnumerator Create(GameObject spineAnimation, SpineResourceName spineResourceName, int weaponCategoryID, bool isHero, bool isBattle, bool isLeader = false)
	{
		spineResourceName.isHero = isHero;
		AtlasAsset atlasAsset = null;
		SpineUnit weaponUnit = new SpineUnitListGetter().GetWeaponUnit(spineResourceName);
		if (!string.IsNullOrEmpty(weaponUnit.resourceName))
		{
			AssetGetter assetGetter = gameObject.AddComponent<AssetGetter>();
			yield return StartCoroutine(assetGetter.GetAsset(weaponUnit.resourceName, weaponUnit.assetResourceName, weaponUnit.resourceType));
			if (assetGetter.assetBundle != null)
			{
				atlasAsset = assetGetter.assetBundle.Load(weaponUnit.assetResourceName, typeof(AtlasAsset)) as AtlasAsset;
			}
			Destroy(assetGetter);
		}
		SkeletonDataAsset skeletonDataAsset = spineAnimation.GetComponent<SkeletonAnimation>().skeletonDataAsset;
		if (atlasAsset == null && skeletonDataAsset != null && skeletonDataAsset.atlasAssets.Length > 0)
		{
			// Without weapon art of its own the character's weapons are in its avatar's atlas.
			atlasAsset = skeletonDataAsset.atlasAssets[0];
		}
		SpineAsset spineAsset = spineAnimation.GetComponent<SpineAsset>();
		if (spineAsset != null)
		{
			spineAsset.atlasAsset = atlasAsset;
		}
		if (isBattle && skeletonDataAsset != null)
		{
			// In battle the cached character plays the skeleton of its motion, as AssetSpine loads it.
			SpineUnit skeletonUnit = new SpineUnitListGetter().GetSkeletonUnit(spineResourceName, true);
			AssetGetter skeletonGetter = gameObject.AddComponent<AssetGetter>();
			yield return StartCoroutine(skeletonGetter.GetAsset(skeletonUnit.resourceName, skeletonUnit.assetResourceName, skeletonUnit.resourceType));
			TextAsset textAsset = skeletonGetter.assetBundle != null ? skeletonGetter.assetBundle.Load(skeletonUnit.assetResourceName, typeof(TextAsset)) as TextAsset : null;
			Destroy(skeletonGetter);
			// The copy loads that skeleton into an asset of its own: the cached character's is shared
			// by its other copies, another hero of the same avatar with another weapon among them.
			skeletonDataAsset = Instantiate(skeletonDataAsset);
			spineAnimation.GetComponent<SkeletonAnimation>().skeletonDataAsset = skeletonDataAsset;
			skeletonDataAsset.Reset();
			SpineObjectCreator spineObjectCreator = gameObject.AddComponent<SpineObjectCreator>();
			yield return StartCoroutine(spineObjectCreator.Create(spineAnimation, textAsset, atlasAsset, spineResourceName, weaponCategoryID, true, skeletonDataAsset.scale));
			Destroy(spineObjectCreator);
		}
		else
		{
			new BattleWeaponAvatarSetter().SetWeaponAvatar(spineAnimation, atlasAsset, spineResourceName);
		}
	}

	/// <summary>
	/// An enemy copy already holds its weapon atlas, so the attachments are set at once.
	/// </summary>
	public void SetWeaponForEnemy(GameObject go, AtlasAsset atlasAsset, SpineResourceName spineResourceName)
	{
		new BattleWeaponAvatarSetter().SetWeaponAvatar(go, atlasAsset, spineResourceName);
	}
}
