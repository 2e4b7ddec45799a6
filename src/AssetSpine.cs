using System.Collections;
using UnityEngine;

/// <summary>
/// Builds a character's Spine object from its asset bundles: the skeleton data object of the
/// avatar, the motion skeleton and, for heroes, the weapon atlas. The result is in spine; in battle
/// it also carries the character's order icon and cut-in (AssetResourceGetter).
/// </summary>
public class AssetSpine : MonoBehaviour
{
	public GameObject spine;

	private AssetBundle loadedBundle;

	public IEnumerator Create(int id, int charaterMId, bool isHero, int weaponCategoryID = 0, bool isEnemy = false, bool isBattle = false, string heroAvatarResourceName = "", int awakedNum = 0)
	{
		SpineResourceName spineResourceName = new SpineResource().GetResourceName(isHero, charaterMId, weaponCategoryID, heroAvatarResourceName);
		spineResourceName.isHero = isHero;
		SpineUnitListGetter spineUnitListGetter = new SpineUnitListGetter();

		SpineUnit dataUnit = spineUnitListGetter.GetSkeletonDataUnit(spineResourceName);
		yield return StartCoroutine(LoadBundle(dataUnit));
		GameObject prefab = loadedBundle != null ? loadedBundle.Load(dataUnit.assetResourceName, typeof(GameObject)) as GameObject : null;
		spine = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();
		spine.name = id.ToString();
		SkeletonAnimation skeletonAnimation = spine.GetComponent<SkeletonAnimation>();
		if (skeletonAnimation == null)
		{
			skeletonAnimation = spine.AddComponent<SkeletonAnimation>();
		}

		SpineUnit skeletonUnit = spineUnitListGetter.GetSkeletonUnit(spineResourceName, isBattle);
		yield return StartCoroutine(LoadBundle(skeletonUnit));
		TextAsset textAsset = loadedBundle != null ? loadedBundle.Load(skeletonUnit.assetResourceName, typeof(TextAsset)) as TextAsset : null;

		AtlasAsset atlasAsset = null;
		SpineUnit weaponUnit = spineUnitListGetter.GetWeaponUnit(spineResourceName);
		if (!string.IsNullOrEmpty(weaponUnit.resourceName))
		{
			yield return StartCoroutine(LoadBundle(weaponUnit));
			atlasAsset = loadedBundle != null ? loadedBundle.Load(weaponUnit.assetResourceName, typeof(AtlasAsset)) as AtlasAsset : null;
		}

		SpineAsset spineAsset = spine.GetComponent<SpineAsset>();
		if (spineAsset == null)
		{
			spineAsset = spine.AddComponent<SpineAsset>();
		}
		spineAsset.textAsset = textAsset;
		spineAsset.atlasAsset = atlasAsset;
		spineAsset.avatarResourceName = spineResourceName.avatarResourceName;
		spineAsset.motionResourceName = spineResourceName.motionResourceName;
		spineAsset.weaponAvatarResourceName = spineResourceName.weaponAvatarResourceName;
		spineAsset.attackDistanceType = spineResourceName.attackDistanceType;
		spineAsset.isHuman = isHero;
		spineAsset.isEnemy = isEnemy;
		spineAsset.isHeroOrFriend = !isEnemy;

		// Outside battle the character shows a random attack now and then while it stands.
		new SpineAnimationCreator().Create(spine, !isBattle);

		float scale = skeletonAnimation.skeletonDataAsset != null ? skeletonAnimation.skeletonDataAsset.scale : 1f;
		SpineObjectCreator spineObjectCreator = gameObject.AddComponent<SpineObjectCreator>();
		yield return StartCoroutine(spineObjectCreator.Create(spine, textAsset, atlasAsset, spineResourceName, weaponCategoryID, isHero, scale));
		Destroy(spineObjectCreator);

		if (isBattle)
		{
			AssetResourceGetter assetResourceGetter = spine.AddComponent<AssetResourceGetter>();
			yield return StartCoroutine(assetResourceGetter.Create(spineResourceName.avatarResourceName));
		}
	}

	private IEnumerator LoadBundle(SpineUnit spineUnit)
	{
		AssetGetter assetGetter = gameObject.AddComponent<AssetGetter>();
		yield return StartCoroutine(assetGetter.GetAsset(spineUnit.resourceName, spineUnit.assetResourceName, spineUnit.resourceType));
		loadedBundle = assetGetter.assetBundle;
		Destroy(assetGetter);
	}
}
