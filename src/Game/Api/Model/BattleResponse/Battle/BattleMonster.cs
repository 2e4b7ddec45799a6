/*
 * Monster unit from the battle response. PrepareData runs the shared weapon pass first. It then
 * fills whichever of id and master_id is zero from the other. Last, it gathers the numbered
 * skill-change slots 1 to 5 into unitSkillChanges in slot order, skipping null slots. getMMonster
 * looks up master_id in the global monster table, so it relies on that fill having run.
 */
using System;
using System.Collections.Generic;
using Game.GlobalData;
using Game.MasterEntities;

using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleMonster : BattleCharacterOrMonster
	{
		public override void PrepareData ()
		{
			base.PrepareData();
			
			// If one ID is 0 it copies the other, e.g. master_id 0 and id 42 give 42 for both;
			// both zero stay zero.
			if (master_id == 0)
			{
				master_id = id;
			}
			
			if (id == 0)
			{
				id = master_id;
			}
			
			// The base flag only guards the weapon step, so this list is cleared and rebuilt on
			// every call instead of being appended to twice.
			if (unitSkillChanges == null)
			{
				unitSkillChanges = new List<BattleMonsterUnitSkillChange>();
			}
			else
			{
				unitSkillChanges.Clear();
			}
			
			MyDebug.Log("m_monster_unit_skill_change_1: " + m_monster_unit_skill_change_1);
			
			if (m_monster_unit_skill_change_1 != null)
			{
				unitSkillChanges.Add(m_monster_unit_skill_change_1);
			}
			
			if (m_monster_unit_skill_change_2 != null)
			{
				unitSkillChanges.Add(m_monster_unit_skill_change_2);
			}
			
			if (m_monster_unit_skill_change_3 != null)
			{
				unitSkillChanges.Add(m_monster_unit_skill_change_3);
			}
			
			if (m_monster_unit_skill_change_4 != null)
			{
				unitSkillChanges.Add(m_monster_unit_skill_change_4);
			}
			
			if (m_monster_unit_skill_change_5 != null)
			{
				unitSkillChanges.Add(m_monster_unit_skill_change_5);
			}
			
			MyDebug.Log("unit skill changes: " + unitSkillChanges.Count);
		}
		
		public List<BattleMonsterUnitSkillChange> unitSkillChanges;
		
        public BattleMonsterUnitSkillChange m_monster_unit_skill_change_1;

        public BattleMonsterUnitSkillChange m_monster_unit_skill_change_2;

        public BattleMonsterUnitSkillChange m_monster_unit_skill_change_3;

        public BattleMonsterUnitSkillChange m_monster_unit_skill_change_4;

        public BattleMonsterUnitSkillChange m_monster_unit_skill_change_5;

		public BattleUnitSkill monster_unit_skill;

		public BattleSwordSkill monster_sword_skill;

        /**モンスターの必殺技発動確率 */
        public double unit_skill_perform_rate;

        public List<MonsterWeakWeaponCategoryInfo> monster_weak_weapon_category_info;

	    public List<BattleMonsterWeakWeaponCategory> monster_weak_weapon_category;


        public List<BattleQuestBattleMonsterDrop> quest_battle_monster_drops;

	    public List<MonsterAttachedEffectCorrections> monster_attached_effect_corrections;
		
		
		/// <summary>
		/// Logs and returns null when master_id has no entry, so callers must handle null.
		/// </summary>
		public MMonster getMMonster()
		{
			if (GlobalData.MasterData.monsterHb.ContainsKey(master_id))
			{
				return (MMonster) GlobalData.MasterData.monsterHb[master_id];
			}
			MyDebug.LogError("not found monster::" + master_id);
			return null;
		}
	}
}
