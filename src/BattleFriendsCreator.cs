/*
 * Builds the allied battle players. It loads their property list through the friends data loader
 * factory and, one index at a time, creates a character with weapon and skeleton data and
 * registers its BattlePlayer. Each character then gets an aura and an effect object, has its
 * skeleton animation enabled, and is left hidden.
 */
using System.Collections;
using UnityEngine;

using Game.GlobalData;

using System.Collections.Generic;

/// <summary>
/// バトルの味方　作成（エンカウント）クラス
/// 
/// BattleFriendsDataLoaderFactoryは、味方に選択を作成するために渡します。
/// </summary>
public class BattleFriendsCreator : BattlePlayersCreator
{
    /// <summary>
    /// 開始
    /// </summary>
    /// <returns></returns>
    public override IEnumerator Create()
    {
        battlePropertyObjectsList = new BattleFriendsDataLoaderFactory().Create().LoadData();

        numOfBattlePropertyObject = battlePropertyObjectsList.Count;

        battlePlayerList = new List<BattlePlayer>();

        yield return StartCoroutine(CreateBattlePlayers());
    }


    /// <summary>
    /// バトルゲームオブジェクトを作成するコードを実行します
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateBattlePlayers()
    {
        for (int i = 0; i < numOfBattlePropertyObject; i++)
        {
            yield return StartCoroutine(CreateBattlePlayer(i));
        }
    }


    /// <summary>
    /// バトルに参加するフレンドを作成します
    /// </summary>
    /// <param name="index">友情データインデックス(インデックス)</param>
    /// <returns></returns>
    private IEnumerator CreateBattlePlayer(int index)
    {
        //キャラクターの作成のために必要な一部のプロパティを持っている
        BattlePropertyObject battlePropertyObject = battlePropertyObjectsList[index];

        //武器とスケルトンデータ付きでキャラクターを作成する
        SpineProcessing spineProcessing = gameObject.AddComponent<SpineProcessing>();
        // The character is read from spineAnimation only after this coroutine completes; then the
        // temporary SpineProcessing component is removed.
        yield return StartCoroutine(spineProcessing.CreateSpineWithWeaponAndSkeletonData(index, battlePropertyObject));
        go = spineProcessing.spineAnimation;
        Object.Destroy(spineProcessing);

        // Players are added in index order, so battlePlayerList follows battlePropertyObjectsList.
        battlePlayerList.Add(go.GetComponent<BattlePlayer>());

        //オーラを作成する
        go.GetComponent<BattlePlayer>().CreateOraController();

        // 英雄が持つエフェクト自身の
        BattlePlayerEffectObjectSetter objSetter = new BattlePlayerEffectObjectSetter();
        // MyPlayer and Friend entries get the same effect object arguments (false, true); every
        // other friend type gets (false, false).
        if (battlePropertyObject.friendType == FriendType.MyPlayer)
        {
            go.GetComponent<BattlePlayer>().battlePlayerEffectObject = objSetter.GetBattlePlayerEffectObject(false, true, battlePropertyObject);
        }
        else if (battlePropertyObject.friendType == FriendType.Friend)
        {
            go.GetComponent<BattlePlayer>().battlePlayerEffectObject = objSetter.GetBattlePlayerEffectObject(false, true, battlePropertyObject);
        }
        else
        {
            go.GetComponent<BattlePlayer>().battlePlayerEffectObject = objSetter.GetBattlePlayerEffectObject(false, false, battlePropertyObject);
        }

        //アニメーションを有効にして非表示にする
        go.GetComponent<SkeletonAnimation>().enabled = true;

        go.layer = 9;
        // The animation flag and layer are set before deactivation and keep their values while the
        // object is inactive.
        go.SetActive(false);
    }
}
