/*
 * Coroutines that leave a ready spine object in spineAnimation for a party member, the leader or a
 * battle slot. When SpineParty already caches the avatar, a clone is taken and finished through
 * AssetSpineAddition. Otherwise AssetSpine loads it, and a copy named by the character id is
 * stored in SpineParty for reuse. Menu spines then get an awakening aura, and battle spines go
 * through BattleFriendFactory. Callers run each method with StartCoroutine and read spineAnimation
 * when it ends; the field is shared, so runs on one instance must not overlap.
 */
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;
using UnityEngine;

public class SpineProcessing : MonoBehaviour
{
    /// <summary>
    /// Holds the result of the last finished coroutine. Each helper reads or replaces it, so the
    /// order of steps inside a method matters.
    /// </summary>
    public GameObject spineAnimation;

    public IEnumerator CreateSpineWithWeaponAndSkeletonData(BEPlayerCharacterInfo partyCharacter)
    {
        // The cache is keyed by avatar resource name, so characters sharing an avatar reuse one
        // template. The hero flag is always passed as isNPC == false.
        if (SpineParty.ContainsAvatarResourceName(partyCharacter.avatar_resource_name))
        {
            SpineResourceName spineResourceName = CreateSpineResourceName(partyCharacter);
            spineAnimation = SpineParty.GetDuplication(partyCharacter.avatar_resource_name);
            yield return StartCoroutine(AddSpineAddition(spineResourceName, partyCharacter.weaponCategoryId, partyCharacter.isNPC == false, isBattle: false));
        }
        else
        {
            yield return StartCoroutine(AddAssetSpine(partyCharacter.id, partyCharacter.masterId, partyCharacter.isNPC == false, partyCharacter.weaponCategoryId, false, false, partyCharacter.avatar_resource_name, partyCharacter.awaked_num));
            // The stored copy is made before the aura is added, so the cache never holds this
            // spine's aura.
            AddDuplicationToSpineParty(partyCharacter.id.ToString());
        }

        CreateUnlimitedAura(partyCharacter.awaked_num, LayerMask.NameToLayer("uniswf"));
    }

    public IEnumerator CreateSpineLeader(BEPlayerCharacterInfo partyCharacter)
    {
        // Tries the leader named through SpineParty.SetLeader. Null means no leader name or no
        // cached match, and the spine is then loaded.
        spineAnimation = SpineParty.GetLeader();

        if (spineAnimation == null)
        {
            yield return StartCoroutine(AddAssetSpine(partyCharacter.id, partyCharacter.masterId, isHero: partyCharacter.isNPC == false, weaponCategoryID: partyCharacter.weaponCategoryId, isEnemy: false,
                isBattle: false, heroAvatarResourceName: partyCharacter.avatar_resource_name, awakedNum: partyCharacter.awaked_num));
            AddDuplicationToSpineParty(partyCharacter.id.ToString());
        }
        else
        {
            SpineResource spineResource = new SpineResource();
            SpineResourceName spineResourceName = null;
            // The resource name uses the signed-in player's hero avatar type, not one taken from
            // partyCharacter.
            spineResourceName = spineResource.GetResourceName(partyCharacter.isNPC == false, partyCharacter.masterId, partyCharacter.weaponCategoryId, PlayerData.playerSignInResponseData.hero_character.m_avatar_type_id);
            yield return StartCoroutine(AddSpineAddition(spineResourceName, partyCharacter.weaponCategoryId, partyCharacter.isNPC == false, isBattle: false));
        }

        CreateUnlimitedAura(partyCharacter.awaked_num, LayerMask.NameToLayer("uniswf"));
    }

    public IEnumerator CreateSpineWithWeaponAndSkeletonData(int index, BattlePropertyObject battlePropertyObject)
    {
        SpineResourceName spineResourceName = CreateSpineResourceName(battlePropertyObject);

        if (SpineParty.ContainsAvatarResourceName(spineResourceName.avatarResourceName))
        {
            spineAnimation = SpineParty.GetDuplication(spineResourceName.avatarResourceName);
            // Slot 0 is treated as the leader.
            bool isLeader = index == 0 ? true : false;
            yield return StartCoroutine(AddSpineAddition(spineResourceName, battlePropertyObject.weaponCategoryID, spineResourceName.isHero,
                true, isLeader));
        }
        else
        {
            // The avatar type table may lack this id. The as cast then yields null, and an empty
            // hero avatar name is passed on.
            MHeroAvatarType mheroAvatarType = MasterData.heroAvatarTypeHb[battlePropertyObject.m_avatar_type_id] as MHeroAvatarType;
            string heroAvatarResourceName = string.Empty;
            if (mheroAvatarType != null)
            {
                heroAvatarResourceName = mheroAvatarType.name;
            }
            yield return StartCoroutine(AddAssetSpine(battlePropertyObject.id, battlePropertyObject.masterID, spineResourceName.isHero, battlePropertyObject.weaponCategoryID,
                false, true, heroAvatarResourceName, battlePropertyObject.awakedNum));
            AddDuplicationToSpineParty(battlePropertyObject.id.ToString());
            yield return 1;
        }

        // Both branches reach this step, so cached and newly loaded spines get the same battle
        // setup for this slot.
        spineAnimation = new BattleFriendFactory().Create(spineAnimation, battlePropertyObject, index, spineResourceName.avatarResourceName);
        yield return 1;
    }

    private SpineResourceName CreateSpineResourceName(BEPlayerCharacterInfo partyCharacter)
    {
        return GetSpineResourceName(partyCharacter.isNPC == false, partyCharacter.masterId, partyCharacter.weaponCategoryId,
            PlayerData.playerSignInResponseData.hero_character.m_avatar_type_id);
    }

    private SpineResourceName CreateSpineResourceName(BattlePropertyObject battlePropertyObject)
    {
        bool isHuman = CheckIsHero(battlePropertyObject);
        SpineResourceName spineResourceName = GetSpineResourceName(isHuman, battlePropertyObject.masterID,
            battlePropertyObject.weaponCategoryID, battlePropertyObject.m_avatar_type_id);
        spineResourceName.isHero = isHuman;
        return spineResourceName;
    }

    private IEnumerator AddAssetSpine(int id, int charaterMId, bool isHero, int weaponCategoryID,
        bool isEnemy, bool isBattle, string heroAvatarResourceName, int awakedNum)
    {
        // The AssetSpine component is temporary: the coroutine waits for it to finish, takes its
        // spine and removes the component.
        AssetSpine assetSpine = gameObject.AddComponent<AssetSpine>();
        yield return StartCoroutine(assetSpine.Create(id, charaterMId, isHero, weaponCategoryID, isEnemy, isBattle, heroAvatarResourceName, awakedNum));
        spineAnimation = assetSpine.spine;
        Destroy(assetSpine);
    }

    private IEnumerator AddSpineAddition(SpineResourceName spineResourceName, int weaponCategoryID, bool isHero, bool isBattle, bool isLeader = false)
    {
        // Attached to the spine itself and removed after its Create finishes; spineAnimation must
        // already be set.
        AssetSpineAddition assetSpineAddition = spineAnimation.AddComponent<AssetSpineAddition>();
        yield return StartCoroutine(assetSpineAddition.Create(spineAnimation, spineResourceName, weaponCategoryID, isHero, isBattle, isLeader));
        Destroy(assetSpineAddition);
    }

    private void AddToSpineParty(GameObject go)
    {
        // A false from Add means the avatar is already cached, so this copy is destroyed and the
        // cache keeps its first entry.
        if (!SpineParty.Add(go))
        {
            Destroy(go);
        }
    }

    private void AddDuplicationToSpineParty(string spineName)
    {
        // Caches a clone, not spineAnimation itself, because Add reparents, repositions and strips
        // what it stores while the caller keeps using spineAnimation.
        GameObject go = (GameObject)Instantiate(spineAnimation);
        go.name = spineName;
        AddToSpineParty(go);
    }

    private bool CheckIsHero(BattlePropertyObject battlePropertyObject)
    {
        bool isHumam = false;
        // Hero and Friend count as human; any other friend type does not.
        if (battlePropertyObject.friendType == FriendType.Hero || battlePropertyObject.friendType == FriendType.Friend)
        {
            isHumam = true;
        }
        else
        {
            isHumam = false;
        }
        return isHumam;
    }

    private SpineResourceName GetSpineResourceName(bool isHero, int masterID, int weaponCategoryID, int mAvatarTypeId)
    {
        SpineResource spineResource = new SpineResource();
        SpineResourceName spineResourceName = null;
        spineResourceName = spineResource.GetResourceName(isHero, masterID, weaponCategoryID, mAvatarTypeId);
        return spineResourceName;
    }

    private void CreateUnlimitedAura(int awaked_num, int layer)
    {
        BattleAuraController battleAuraController = new BattleAuraController();
        battleAuraController.CreateUnlimitedAura(spineAnimation, awaked_num, layer);
    }
}
