/*
 * Builds de-duplicated lists of resource names from the current battle response in BattleData, for
 * the assets a battle needs. Each list keeps names in first-seen order and skips repeats with a
 * linear Contains check.
 */
using System.Collections.Generic;

using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;
using System;
using Game.GlobalData;

public class AssetBundleListGetter {

    // バトル中に使うキャラクター
    private List<string> GetCharacterListForBattle() {

        List<string> characterListForBattle = new List<string>();

                    foreach (BattlePlayerCharacter battlePlayerCharacter in BattleData.battleResponsData.player.characters) {
                    }
        return characterListForBattle;
    }

    // バトル中に使うモンスター
    private List<string> GetMonsterList() {
        // Walks every quest battle, first its regular monsters and then its reinforcements, and
        // records each monster's avatar resource name once. For example, battles holding A, B and
        // then B, C with reinforcement A yield [A, B, C].
        List<string> monsterList = new List<string>();

                    foreach (BattleQuestBattle battleQuestBattle in BattleData.battleResponsData.battleQuest.quest_battles) {
                        foreach (BattleMonster battleMonster in battleQuestBattle.battle_monsters) {

                            string monsterResourceName = battleMonster.getMMonster().avatar_resource_name;

                            if(!monsterList.Contains(monsterResourceName)){
                                monsterList.Add(monsterResourceName);
                            }
                        }
                        // Reinforcements are optional per battle, so a null list is skipped rather
                        // than iterated.
                        if ( battleQuestBattle.reinforce_monsters != null) {
                            foreach (BattleMonster battleMonster in battleQuestBattle.reinforce_monsters) {
                                string monsterResourceName = battleMonster.getMMonster().avatar_resource_name;
                                if (!monsterList.Contains(monsterResourceName)) {
                                    monsterList.Add(monsterResourceName);
                                }
                            }
                        }
                    }
        return monsterList;
    }

    /// <summary>
    /// Collects each player character's motion resource name once, so characters that share a
    /// skeleton add a single entry.
    /// </summary>
    private List<string> GetSkeletonList() {
        List<string> skeletonList = new List<string>();

        foreach (BattlePlayerCharacter battlePlayerCharacter in BattleData.battleResponsData.player.characters) {
            string motion_resource_name = battlePlayerCharacter.motion_resource_name;

            if (!skeletonList.Contains(motion_resource_name)) {
                skeletonList.Add(motion_resource_name);
            }
        }
        return skeletonList;
    }
}
