/*
 * Preloads enemy spine objects before battle. It gathers every distinct monster id from all quest
 * battles in the battle response, counting both regular and reinforcement monsters. For each id it
 * builds a spine object through a temporary AssetSpine component and adds that object to
 * SpineGang. Ids are handled one after another, each build waiting for the previous one.
 */
using UnityEngine;
using System.Collections;

using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api.Model.BattleResponse.Battle;

using System.Collections.Generic;

/// <summary>
/// バトルモンスター　前期ローダー(Preloader)
/// </summary>
public class BattleEnemiesPreloader : MonoBehaviour
{
    //モンスターデータリスト
    private Dictionary<int, BattleEnemiesPreloaderData> battleEnemiesPreloaderDataList;

	//初期化
	public IEnumerator Init()
	{
		// The id map has to be filled before PrepareBattleEnemies walks it.
		battleEnemiesPreloaderDataList = GetMonsterList();

		yield return StartCoroutine(PrepareBattleEnemies());
	}

    /// <summary>
    /// 未然を戦闘モンスター
    /// </summary>
    /// <returns></returns>
    private IEnumerator PrepareBattleEnemies()
    {
        foreach(BattleEnemiesPreloaderData data in battleEnemiesPreloaderDataList.Values)
        {
            yield return StartCoroutine(CreatePlayer(data.id, data.masterID));
        }
    }

    /// <summary>
    /// モンスターのリストに行きました、このバトルで使用されます
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, BattleEnemiesPreloaderData> GetMonsterList()
    {
        Dictionary<int, BattleEnemiesPreloaderData> list = new Dictionary<int, BattleEnemiesPreloaderData>();

        foreach (BattleQuestBattle bqb in BattleData.battleResponsData.battleQuest.quest_battles)
        {
            foreach (BattleMonster bm in bqb.battle_monsters)
            {
                BattleEnemiesPreloaderData tmpData = new BattleEnemiesPreloaderData();

                tmpData.id = bm.id;
                tmpData.masterID = bm.master_id;

                // The map is keyed by id and keeps the first entry: if monster 5 appears in two
                // battles, or as both a regular and a reinforcement monster, it is built only
                // once.
                if(!list.ContainsKey(tmpData.id))
                {
                    list.Add(tmpData.id, tmpData);
                }
            }

            // Reinforcement monsters may be absent, so a null list is skipped; regular monsters
            // are read without this check.
            if (bqb.reinforce_monsters != null)
            {
                foreach (BattleMonster bm in bqb.reinforce_monsters)
                {
                    BattleEnemiesPreloaderData tmpData = new BattleEnemiesPreloaderData();

                    tmpData.id = bm.id;
                    tmpData.masterID = bm.master_id;

                    if (!list.ContainsKey(tmpData.id))
                    {
                        list.Add(tmpData.id, tmpData);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// 資産を読む、プレイヤー
    /// </summary>
    /// <param name="id">モンスターID</param>
    /// <param name="masterID">マスターID</param>
    /// <returns></returns>
    private IEnumerator CreatePlayer(int id, int masterID)
    {
        // A new AssetSpine is added for each monster, so every build has its own component.
        AssetSpine asset = gameObject.AddComponent<AssetSpine>();

        yield return StartCoroutine(
            asset.Create(
                id,
                masterID,
                false,
                0,
                true,
                true));

        GameObject go = asset.spine;

        SpineGang.Add(go);
		// The built spine object stays in SpineGang; only the helper component is removed.
		GameObject.Destroy(asset);
    }
}

public class BattleEnemiesPreloaderData
{
    public int id;          // モンスターID
    public int masterID;    // マスターID
}
