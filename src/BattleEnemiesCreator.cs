/*
 * Builds the enemy battle players for one section. It loads their property list through the
 * enemies data loader factory. For each entry in order it clones a spine object from SpineGang by
 * monster id, applies the enemy properties and fits weapons to human types. It then initializes
 * the BattlePlayer, gives it an effect object and an aura, and leaves it hidden. Each enemy is
 * built inside the previous one's yield, so they are created strictly one after another.
 */
using System.Collections;
using UnityEngine;

using Game.GlobalData;

using System.Collections.Generic;

/// <summary>
/// バトルモンスターの作成に集中クラス
/// 
/// BattleEnemiesDataLoaderFactoryからモンスターのデータを取得して作成します。
/// </summary>
public class BattleEnemiesCreator : BattlePlayersCreator
{
    public override IEnumerator Create(int currentOfSection, bool hasBoss, bool isReinforce = false)
    {
        battlePropertyObjectsList = new BattleEnemiesDataLoaderFactory().Create().LoadData(currentOfSection, isReinforce);

        numOfBattlePropertyObject = battlePropertyObjectsList.Count;

        battlePlayerList = new List<BattlePlayer>();

        for(int i=0;i < numOfBattlePropertyObject;i++)
        {
            //モンスターのIDです
            int id = battlePropertyObjectsList[i].id;

            int masterID = battlePropertyObjectsList[i].masterID;

            // CreatePlayer ends with a one-frame yield, so each enemy finishes on its own frame
            // before the next one begins.
            yield return StartCoroutine(CreatePlayer(i, id, masterID));

        }
    }

    private IEnumerator CreatePlayer(int index, int id, int masterID)
    {
        //モンスターを作成する
        go = SpineGang.GetDuplication(id + "");

        //作成されたモンスターモンスター属性 設定する
        go = new BattleEnemyFactory().Create(go, battlePropertyObjectsList[index], index);

        //人型の場合は武器を装着する
        SpineAsset asset = go.GetComponent<SpineAsset>();
        // For human types a temporary AssetSpineAddition is given the asset's resource names and
        // attack distance type and fits the weapon. It is removed again at once.
        if (asset.isHuman)
        {
            AssetSpineAddition assetSpineAddition = go.AddComponent<AssetSpineAddition>();
            SpineResourceName spineResourceName = new SpineResourceName();
            spineResourceName.avatarResourceName = asset.avatarResourceName;
            spineResourceName.motionResourceName = asset.motionResourceName;
            spineResourceName.weaponAvatarResourceName = asset.weaponAvatarResourceName;
            spineResourceName.attackDistanceType = asset.attackDistanceType;
            assetSpineAddition.SetWeaponForEnemy(go, asset.atlasAsset
                , spineResourceName);

            Object.Destroy(assetSpineAddition);
        }

        //ここでモンスター属性→　初期化↓
        go.GetComponent<BattlePlayer>().Init();

        // 英雄が持つエフェクト自身の
        BattlePlayerEffectObjectSetter objSetter = new BattlePlayerEffectObjectSetter();

        go.GetComponent<BattlePlayer>().battlePlayerEffectObject = objSetter.GetBattlePlayerEffectObject(true, false, battlePropertyObjectsList[index]);

        //オーラを作成する
        go.GetComponent<BattlePlayer>().CreateOraController();
   
        // Players are added in list order, so battlePlayerList[i] matches
        // battlePropertyObjectsList[i].
        battlePlayerList.Add(go.GetComponent<BattlePlayer>());

        //非表示にする
        go.SetActive(false);

        yield return 1;
    }
}
