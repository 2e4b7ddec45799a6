/*
 * Reads the global battle response into a new BattleDataObject, taking the section count from the
 * number of quest battles and also the background id.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse.Battle;
using Game.GlobalData;

public class BattleDataLoader {
	
	public BattleDataObject LoadData() {

		BattleDataObject battleDataObject = new BattleDataObject ();

		battleDataObject.totalOfSection = Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles.Count;

		//背景
		battleDataObject.batleBackgroundID = Game.GlobalData.BattleData.battleResponsData.battleQuest.m_quest_battle_background_id;

		return battleDataObject;
	}
}
