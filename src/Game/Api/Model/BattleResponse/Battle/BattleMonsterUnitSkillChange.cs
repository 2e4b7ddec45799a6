/*
 * One set of conditions under which a monster changes skills. Callers pass current battle values
 * to the check methods, and each method caches whether its own threshold is met.
 * checkConditionReach then requires every threshold above zero to have been met and ignores
 * thresholds of zero or less. The skill and rate fields are carried along for the caller and are
 * not read here.
 */
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleMonsterUnitSkillChange
	{
		public double remained_hp_rate;
		public int remained_hp_value;
		public int remained_monster_num;
		public int remained_player_unit_num;
		public int monster_damage_value;
		public int battle_turn_num;
		public BattleUnitSkill monster_unit_skill;
		public BattleSwordSkill monster_sword_skill;
		public double unit_skill_perform_rate;
		public int unit_skill_used_num;
		public int unit_skill_action_num;

		/// <summary>
		/// These flags start false, so a positive threshold whose check was never called counts as
		/// unmet.
		/// </summary>
		private bool remained_hp_rate_reach;
		private bool remained_hp_value_reach;
		private bool remained_monster_num_reach;
		private bool remained_player_unit_num_reach;
		private bool monster_damage_value_reach;
		private bool battle_turn_num_reach;

		public void checkRemainedHpRate(double rate)
		{
			// The remaining HP and count checks are met when the current value is at or below the
			// threshold: threshold 0.5 with a current rate of 0.3 is met.
			remained_hp_rate_reach = remained_hp_rate >= rate;
		}

		public void checkRemainedHpValue(int Hp)
		{
			remained_hp_value_reach = remained_hp_value >= Hp;
		}

		public void checkRemainedMonsterNum(int num)
		{
			remained_monster_num_reach = remained_monster_num >= num;
		}

		public void checkRemainedPlayerUnitNum(int num)
		{
			remained_player_unit_num_reach = remained_player_unit_num >= num;
		}

		public void checkMonsterDamageValue(int damage)
		{
			// The damage and turn checks are met when the current value reaches the threshold:
			// battle_turn_num 5 with turn 3 is not met, while turn 5 is met.
			monster_damage_value_reach = monster_damage_value <= damage;
		}

		public void checkBattleTurnNum(int turn)
		{
			battle_turn_num_reach = battle_turn_num <= turn;
		}

		/// <summary>
		/// With every threshold at zero this returns true; one unmet active threshold makes it
		/// false.
		/// </summary>
		public bool checkConditionReach()
		{
			bool returnValue = true;
			if (remained_hp_rate > 0)
			{
				if (!remained_hp_rate_reach)
				{
					returnValue = false;
				}
			}

			if( remained_hp_value > 0)
			{
				if(!remained_hp_value_reach)
				{
					returnValue = false;
				}
			}

			if( remained_monster_num > 0)
			{
				if(!remained_monster_num_reach)
				{
					returnValue = false;
				}
			}

			if( remained_player_unit_num > 0)
			{
				if(!remained_player_unit_num_reach)
				{
					returnValue = false;
				}
			}

			if( monster_damage_value > 0)
			{
				if(!monster_damage_value_reach)
				{
					returnValue = false;
				}
			}

			if( battle_turn_num > 0)
			{
				if(!battle_turn_num_reach)
				{
					returnValue = false;
				}
			}

			return returnValue;
		}
	}
}
