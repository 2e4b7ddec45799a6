/*
 * Collects the distinct effect resource names that friendly or enemy battle players can use. Each
 * public Get method starts a fresh shared list, walks every player's attack, side, unit skill,
 * sword skill and extra effects, and passes each name through Add. Add expands combination names
 * into their group members, treats names without "efyui_" as numeric effect IDs handled by
 * AddByID, and skips duplicates. All lookups read master tables in Game.GlobalData.
 */
using System.Collections.Generic;
using System.Linq;
using Game.MasterEntities;
using Game.Api.Model.BattleResponse.Player;
using System.Collections;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.BattleResponse.Battle;

public class BattleUseEffectFetch
{
    /// <summary>
    /// Shared target of Add and AddByID; each Get method assigns a new list first, so a list
    /// returned earlier is not changed by a later call.
    /// </summary>
    List<string> effectList;

    public BattleUseEffectFetch()
	{
	}

	public List<string> GetFriendBattleUseEffectList(List<BattlePlayer> battleFriends)
	{
        Hashtable unitSkillHb = Game.GlobalData.MasterData.unitSkillHb;

        effectList = new List<string>();

        //フレンドの攻撃・剣・アイテム・特技エフェクトを取得する
        foreach (BattlePlayer battleFriend in battleFriends)
        {
            // Every attack effect has three numbered variants, so the base name is queued with
            // "1", "2" and "3" appended.
            Add(battleFriend.battlePlayerEffectObject.attackEffectResourceName + "1");
            Add(battleFriend.battlePlayerEffectObject.attackEffectResourceName + "2");
            Add(battleFriend.battlePlayerEffectObject.attackEffectResourceName + "3");
            // GetEffectName normalises the name; a null or empty one becomes an empty string that
            // Add drops.
            Add(GetEffectName(battleFriend.battlePlayerEffectObject.attackSideEffectResourceName));


            List<BattleUnitSkill> battleUnitSkillList = battleFriend.battlePropertyObject.playerBattleUnitSkillList;
            if (battleUnitSkillList != null)
            {
                foreach (BattleUnitSkill battleUnitSkill in battleUnitSkillList)
                {
                    // Both the whole-target and single-target effect names of the master skill are
                    // queued, plus the attached effect's category effects when its detail ID is
                    // non-zero.
                    MUnitSkill mUnitSkill = unitSkillHb[battleUnitSkill.ID] as MUnitSkill;
                    Add(GetEffectName(mUnitSkill.whole_effect_resource_name));
                    Add(GetEffectName(mUnitSkill.single_effect_resource_name));

			        if (mUnitSkill.m_attached_effect_detail_id != 0) {
				        AddAttachedEffect(mUnitSkill.m_attached_effect_detail_id);
			        }
                }
            }

            foreach (SwordSkillEffectObject swordSkillEffectObject in battleFriend.battlePlayerEffectObject.swordSkillEffectObjects.Values)
            {
                Add(GetEffectName(swordSkillEffectObject.swordSkillEffectResourceName));
            }

            //アウェイクオーラ
            string awakeName = Game.GlobalData.MasterData.GetMCharacterAwakeAuraResourceName(battleFriend.battlePropertyObject.awakedNum);
			// The aura name is looked up from master data by the awakened count and normalised
			// like the others.
			Add(GetEffectName(awakeName));
        }

        return effectList;
	}

	/// <summary>
	/// Same walk as the friend version, but unit skills come from both the skill change list and
	/// the single monster skill, and bosses add an element gimmick effect.
	/// </summary>
	public List<string> GetEnemyBattleUseEffectList(List<BattlePlayer> battleEnemies)
	{
		Hashtable unitSkillHb = Game.GlobalData.MasterData.unitSkillHb;

        effectList = new List<string>();

        //敵の攻撃・剣・特技エフェクトを取得する
        foreach (BattlePlayer battleEnemy in battleEnemies)
        {
            Add(battleEnemy.battlePlayerEffectObject.attackEffectResourceName + "1");
            Add(battleEnemy.battlePlayerEffectObject.attackEffectResourceName + "2");
            Add(battleEnemy.battlePlayerEffectObject.attackEffectResourceName + "3");
            Add(GetEffectName(battleEnemy.battlePlayerEffectObject.attackSideEffectResourceName));
		
							  
			if(battleEnemy.battlePropertyObject.battleMonsterUnitSkillChangeList != null) {
				foreach (BattleMonsterUnitSkillChange battleMonsterUnitSkillChange in battleEnemy.battlePropertyObject.battleMonsterUnitSkillChangeList)
				{
					// Change entries without a monster skill are skipped rather than looked up.
					if (battleMonsterUnitSkillChange.monster_unit_skill == null) {
						continue;
					}

					MUnitSkill mUnitSkill = unitSkillHb[battleMonsterUnitSkillChange.monster_unit_skill.ID] as MUnitSkill;
					Add(GetEffectName(mUnitSkill.whole_effect_resource_name));
					Add(GetEffectName(mUnitSkill.single_effect_resource_name));

			        if (mUnitSkill.m_attached_effect_detail_id != 0) {
				        AddAttachedEffect(mUnitSkill.m_attached_effect_detail_id);
			        }
				}
			}

			if (battleEnemy.battlePropertyObject.monsterBattleUnitSkill != null) {
				MUnitSkill mUnitSkill = unitSkillHb[battleEnemy.battlePropertyObject.monsterBattleUnitSkill.ID] as MUnitSkill;
				Add(GetEffectName(mUnitSkill.whole_effect_resource_name));
				Add(GetEffectName(mUnitSkill.single_effect_resource_name));

			    if (mUnitSkill.m_attached_effect_detail_id != 0) {
				    AddAttachedEffect(mUnitSkill.m_attached_effect_detail_id);
			    }
			}


			foreach (SwordSkillEffectObject swordSkillEffectObject in battleEnemy.battlePlayerEffectObject.swordSkillEffectObjects.Values) {
                Add(GetEffectName(swordSkillEffectObject.swordSkillEffectResourceName));
            }

            //ボスのギミックエフェクト
			MMonster mMoster = Game.GlobalData.MasterData.monsterHb[battleEnemy.battlePropertyObject.masterID] as MMonster;
			// Only boss_type 1 adds a gimmick effect, chosen by elemental ID 1, 2 or 3; any other
			// ID adds none.
			if (mMoster.boss_type == 1) {
				if (battleEnemy.battlePropertyObject.elementalID == 1) {
					Add("efyui_0079"); //火
				}
				else if (battleEnemy.battlePropertyObject.elementalID == 2) {
					Add("efyui_0081");
				}
				else if (battleEnemy.battlePropertyObject.elementalID == 3) {
					Add("efyui_0080");
				}
			}
        }

        return effectList;
	}

	/// <summary>
	/// Resolves a detail ID through the battle parameter table to its master category and queues
	/// the category's plain and whole-target effect names when they are set; a category ID absent
	/// from the Hashtable yields null and adds nothing.
	/// </summary>
	private void AddAttachedEffect(int m_attached_effect_detail_id)
	{
		BattleMAttachedEffectDetail mAttachEffect = (Game.GlobalData.BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb[m_attached_effect_detail_id] as BattleMAttachedEffectDetail).Clone() as BattleMAttachedEffectDetail;
		MAttachedEffectCategory mCategory = Game.GlobalData.MasterData.attachedEffectCategoryHb[mAttachEffect.m_attached_effect_category_id] as MAttachedEffectCategory;

		if (mCategory != null) {
			if (!string.IsNullOrEmpty(mCategory.effect_resource_name)) {
				Add(GetEffectName(mCategory.effect_resource_name));
			}
			
			if (!string.IsNullOrEmpty(mCategory.whole_effect_resource_name)) {
				Add(GetEffectName(mCategory.whole_effect_resource_name));
			}
		}

		return;
	}


    /// <summary>
    /// Empty names are dropped. A name containing "efyui_" that is a key of the combination table
    /// is replaced by every member of its group, each fed back into Add so nested combinations
    /// expand too; otherwise it is appended unless already listed. Any other name is parsed as an
    /// integer effect ID, and a non-numeric one makes int.Parse throw.
    /// </summary>
    void Add(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        if (name.Contains("efyui_"))
        {
            if(Game.GlobalData.MasterData.effectCombinationHb.ContainsKey(name))
            {
                int id = (Game.GlobalData.MasterData.effectCombinationHb[name] as MEffectCombination).m_effect_combination_group_id;
                // Scans the whole group table: each row whose group ID matches contributes, so a
                // group with three rows queues three names.
                IEnumerable<MEffectCombinationGroup> result =
                    Game.GlobalData.MasterData.effectCombinationGroupHb
                    .Cast<DictionaryEntry>()
                    .Where(kvp => (kvp.Value as MEffectCombinationGroup).effect_combination_group_id == id)
                    .Select(kvp => kvp.Value as MEffectCombinationGroup);

                List<MEffectCombinationGroup> combinationGroupList = result.ToList();
                foreach (MEffectCombinationGroup group in combinationGroupList)
                {
                    Add(group.effect_resource_name);
                }                
            }
            else if (!effectList.Contains(name))
            {
                effectList.Add(name);
            }
        }
        else
        {
            //int型の場合
            AddByID(int.Parse(name));
        }
    }

    /// <summary>
    /// IDs of 0 or missing from the effect info table add nothing. A found name that is a
    /// combination expands one level into its group members, added directly without the Add checks;
    /// any other name is appended once.
    /// </summary>
    void AddByID(int id)
    {
        if(id == 0)
        {
            return;
        }

        if(!Game.GlobalData.MasterData.effectInfoHb.ContainsKey(id))
        {
            return;
        }

        MEffectInfo effectInfo = Game.GlobalData.MasterData.effectInfoHb[id] as MEffectInfo;
        string name = effectInfo.effect_resource_name;

        //合成エフェクトなのか判定
        if (Game.GlobalData.MasterData.effectCombinationHb.ContainsKey(name))
        {
            int id2 = (Game.GlobalData.MasterData.effectCombinationHb[name] as MEffectCombination).m_effect_combination_group_id;
            IEnumerable<MEffectCombinationGroup> result =
                Game.GlobalData.MasterData.effectCombinationGroupHb
                .Cast<DictionaryEntry>()
                .Where(kvp => (kvp.Value as MEffectCombinationGroup).effect_combination_group_id == id2)
                .Select(kvp => kvp.Value as MEffectCombinationGroup);

            List<MEffectCombinationGroup> combinationGroupList = result.ToList();
            foreach (MEffectCombinationGroup group in combinationGroupList)
            {
                if (!effectList.Contains(group.effect_resource_name))
                {
                    effectList.Add(group.effect_resource_name);
                }
            }
        }
        else if (!effectList.Contains(name))
        {
            effectList.Add(name);
        }
    }

    /// <summary>
    /// Returns the name EffectCreateParams holds after SetNameAndOptions reads the input; null or
    /// empty input returns an empty string without creating it.
    /// </summary>
    string GetEffectName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }

        EffectCreateParams param = new EffectCreateParams();
        param.SetNameAndOptions(name);

        return param.name;
    }
}
