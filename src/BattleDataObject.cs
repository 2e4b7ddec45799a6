/*
 * Plain holder for battle-wide values, where BattleDataLoader sets the section count and
 * background id.
 */
using UnityEngine;
using Game.Scene.Battle;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Param;

public class BattleDataObject {
	public int totalOfSection;

	public int m_quest_battle_added_monster_group_id;
	public int batleBackgroundID;
}
