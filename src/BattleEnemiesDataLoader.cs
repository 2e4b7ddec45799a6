/*
 * Turns the monsters of one quest battle section into BattlePropertyObject instances. LoadData
 * chooses either the section's regular monsters or a reinforcement list and stores it in a field.
 * CreateBattlePropertyObject then copies each entry by index. The reinforcement list is the
 * section's reinforce monsters repeated reinforce_last_count times.
 */
using System.Collections.Generic;
using Game.Api.Model.BattleResponse;
using Game.Scene.Battle;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Battle;

public class BattleEnemiesDataLoader : BattlePlayerDataLoader {

	/// <summary>
	/// Filled by LoadData before any CreateBattlePropertyObject call. In the regular case it is the
	/// response's own list.
	/// </summary>
	private List<BattleMonster> battleMonsterList;

	public override List<BattlePropertyObject> LoadData(int currentOfSection, bool isReinforce = false) {
		if (!isReinforce) {
			// currentOfSection indexes quest_battles directly, so it must lie between 0 and the
			// section count minus one.
			battleMonsterList = Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles [currentOfSection].battle_monsters;
		} else {
			battleMonsterList = new List<BattleMonster> ();
			List<BattleMonster> tempForceList = Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles [currentOfSection].reinforce_monsters;

			if (tempForceList != null) {	
				// Each pass appends the whole list, so two reinforce monsters with a count of 3
				// give six entries in repeating order. A count of 0 or less leaves the list empty.
				for (int i = 0; i < Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles [currentOfSection].reinforce_last_count; i++) {
					battleMonsterList.AddRange (tempForceList);
				}
			}
		}
		int battleMonsterListSize = battleMonsterList.Count;
		List<BattlePropertyObject> returnObjects = new List<BattlePropertyObject> ();
		
		//設定データーからビジネスへの変換
		for(int id = 0; id < battleMonsterListSize; id++) {
			returnObjects.Add(CreateBattlePropertyObject(id));
		}
		
		return returnObjects;
	}

	private BattlePropertyObject CreateBattlePropertyObject(int id) {
		BattlePropertyObject battlePropertyObject = new BattlePropertyObject();
		battlePropertyObject._str = battleMonsterList[id]._str;
		battlePropertyObject._vit = battleMonsterList[id]._vit;
		battlePropertyObject._int = battleMonsterList[id]._int;

		battlePropertyObject._men = battleMonsterList[id]._men;
		battlePropertyObject.battleAccessory = battleMonsterList[id].accessory;
		battlePropertyObject.battleArmor = battleMonsterList[id].armor;

		battlePropertyObject.criticalHitIncidenceRate = battleMonsterList[id].critical_hit_incidence_rate;
		battlePropertyObject.damageDown = battleMonsterList[id].damageDown;
		battlePropertyObject.damageUp = battleMonsterList[id].damageUp;
		// Monsters also start at full health, with current and total HP both taken from hp.
		battlePropertyObject.currentOfHp = battlePropertyObject.totalOfHp = battleMonsterList[id].hp;
		
		battlePropertyObject.id = battleMonsterList[id].id;
		battlePropertyObject.masterID = battleMonsterList[id].master_id;
		battlePropertyObject.elementalID = battleMonsterList[id].m_elemental_id;
		battlePropertyObject.name = battleMonsterList[id].name;
		battlePropertyObject.partyPosition = battleMonsterList[id].party_position;
		battlePropertyObject.battleSwordSkill = battleMonsterList[id].sword_skill;
		battlePropertyObject.swordDamageUp = battleMonsterList[id].swordDamageUp;

		battlePropertyObject.battleWeapon = battleMonsterList[id].weapon;
		// The monster-only fields below copy weakness info, monster skills and their rates, unit
		// skill changes, drops and effect corrections straight from the response.
		battlePropertyObject.monsterWeakWeaponCategory = battleMonsterList[id].monster_weak_weapon_category_info;
		battlePropertyObject.monsterBattleUnitSkill = battleMonsterList[id].monster_unit_skill;
		battlePropertyObject.monsterBattleSwordSkill = battleMonsterList[id].monster_sword_skill;
		battlePropertyObject.monsterUnitSkillPerformRate = battleMonsterList[id].unit_skill_perform_rate;
		battlePropertyObject.battleMonsterUnitSkillChangeList = battleMonsterList[id].unitSkillChanges;
		battlePropertyObject.battleQuestBattleMonsterDropList = battleMonsterList[id].quest_battle_monster_drops;
		battlePropertyObject.monsterSwordSkillPowerRate = battleMonsterList[id].monster_sword_skill_power_rate;
		battlePropertyObject.monster_attached_effect_correction_rateList = battleMonsterList[id].monster_attached_effect_corrections;


		return battlePropertyObject;
	}
}
