using System.Collections;
using Game.MasterEntities;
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
		SpineResourceName spineResourceName = isEnemy ? MonsterResourceName(charaterMId) : new SpineResource().GetResourceName(isHero, charaterMId, weaponCategoryID, heroAvatarResourceName);
		spineResourceName.isHero = isHero;
		// Party members have the human motions; a monster has them when it carries weapon art.
		bool isHuman = !isEnemy || !string.IsNullOrEmpty(spineResourceName.weaponAvatarResourceName);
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
		// A skeleton data object that carries no data asset gets one holding the loaded skeleton.
		if (skeletonAnimation.skeletonDataAsset == null)
		{
			skeletonAnimation.skeletonDataAsset = new SkeletonDataAsset();
			skeletonAnimation.skeletonDataAsset.skeletonJSON = textAsset;
			skeletonAnimation.skeletonDataAsset.atlasAssets = new AtlasAsset[] { new AtlasAsset() };
		}

		AtlasAsset atlasAsset = null;
		SpineUnit weaponUnit = spineUnitListGetter.GetWeaponUnit(spineResourceName);
		if (!string.IsNullOrEmpty(weaponUnit.resourceName))
		{
			yield return StartCoroutine(LoadBundle(weaponUnit));
			atlasAsset = loadedBundle != null ? loadedBundle.Load(weaponUnit.assetResourceName, typeof(AtlasAsset)) as AtlasAsset : null;
		}
		else if (skeletonAnimation.skeletonDataAsset.atlasAssets.Length > 0)
		{
			// Without weapon art of its own the character's weapons are in its avatar's atlas.
			atlasAsset = skeletonAnimation.skeletonDataAsset.atlasAssets[0];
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
		spineAsset.isHuman = isHuman;
		spineAsset.isEnemy = isEnemy;
		spineAsset.isHeroOrFriend = !isEnemy;

		// Outside battle the character shows a random attack now and then while it stands.
		new SpineAnimationCreator().Create(spine, !isBattle);

		float scale = skeletonAnimation.skeletonDataAsset != null ? skeletonAnimation.skeletonDataAsset.scale : 1f;
		SpineObjectCreator spineObjectCreator = gameObject.AddComponent<SpineObjectCreator>();
		yield return StartCoroutine(spineObjectCreator.Create(spine, textAsset, atlasAsset, spineResourceName, weaponCategoryID, isHuman, scale));
		Destroy(spineObjectCreator);

		if (isBattle)
		{
			AssetResourceGetter assetResourceGetter = spine.AddComponent<AssetResourceGetter>();
			yield return StartCoroutine(assetResourceGetter.Create(spineResourceName.avatarResourceName));
		}
	}

	/// <summary>
	/// A monster's avatar, motion and weapon art from m_monster.
	/// </summary>
	private SpineResourceName MonsterResourceName(int monsterMId)
	{
		MMonster monster = Game.GlobalData.MasterData.monsterHb[monsterMId] as MMonster;
		SpineResourceName spineResourceName = new SpineResourceName();
		spineResourceName.avatarResourceName = monster.avatar_resource_name;
		spineResourceName.motionResourceName = monster.motion_resource_name;
		spineResourceName.weaponAvatarResourceName = monster.weapon_avatar_resource_name;
		spineResourceName.attackDistanceType = monster.attack_distance_type;
		return spineResourceName;
	}

	private IEnumerator LoadBundle(SpineUnit spineUnit)
	{
		AssetGetter assetGetter = gameObject.AddComponent<AssetGetter>();
		yield return StartCoroutine(assetGetter.GetAsset(spineUnit.resourceName, spineUnit.assetResourceName, spineUnit.resourceType));
		loadedBundle = assetGetter.assetBundle;
		Destroy(assetGetter);
	}
}
