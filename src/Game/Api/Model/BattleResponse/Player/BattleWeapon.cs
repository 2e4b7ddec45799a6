/*
 * Battle weapon record whose PrepareData folds its bonus list into final reference values. These
 * are flat additions and percentage factors for max HP, damage up, damage down, sword damage, four
 * stats and the critical rate. It runs once per instance, guarded by the dataPrepared flag.
 * Multiplicative percentages are built as products of (1 + value) and then reduced by 1. After
 * preparation each of those fields holds the combined extra fraction rather than a factor.
 */
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Battle;
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Player
{
	public class BattleWeapon : BattleEntity
	{
		public string name;

		public int id;

		public int _vit;

		public int _men;

		public int _str;

		public int _int;

        public int m_avatar_parts_id;

		public double critical_hit_incidence_rate;

		public List<int> m_attatched_effect_detail_id_self;

		public List<int> m_attatched_effect_detail_id_enemy;

		public int target_parameter_type;

		public int value_type;

		public int weapon_category_id;

		public int weapon_generate_group_id;

		public List<BattleBonus> bonus;

		public List<BattleAttachedEffect> attachedEffect;

		public int lv;

		public List<MHunterQuestWeaponSpAttackMonster> m_hunter_quest_weapon_sp_attack_monster;

		public int mElementalId;
        #region 計算済み最終参照値


        public double hpChanges;

		/// <summary>
		/// Holds 1 only until PrepareData runs; afterwards it is the extra fraction, such as 0.21
		/// for two 0.1 bonuses.
		/// </summary>
		public double hpPercentageChanges = 1;

		//最終数値の計算
		public double damageUp;

		public double damageUpPercentage = 1;

		//最終数値の計算
		public double damageDown;

		public double damageDownPercentage = 1;

		//最終数値の計算
		public double swordDamageUp;

		public double swordDamageUpPercentage = 1;

		public double bonusStrUp;

		/// <summary>
		/// Additive, unlike the multiplicative percentages: bonuses of 0.1 and 0.2 sum to 0.3.
		/// </summary>
		public double bonusStrUpPercentage;

		public double bonusVitUp;

		public double bonusVitUpPercentage;

		public double bonusIntUp;

		public double bonusIntUpPercentage;

		public double bonusMenUp;

		public double bonusMenUpPercentage;



		#endregion
		#region データ準備
		/// <summary>
		/// データの計算準備
		/// </summary>
		public override void PrepareData()
		{
			// Returns at once on later calls, so the bonuses, including the in-place critical rate
			// change, apply only once per object.
			if (this.dataPrepared == true)
				return;

			this.dataPrepared = true;

			// Reset before accumulating so that the fields hold only this weapon's bonus totals.
			hpChanges = 0;
			hpPercentageChanges = 1;

			damageUp = 0;
			damageDown = 0;
			swordDamageUp = 0;

			damageUpPercentage = 1;
			damageDownPercentage = 1;
			swordDamageUpPercentage = 1;

			bonusStrUp = 0;
			bonusStrUpPercentage = 0;

			bonusVitUp = 0;
			bonusVitUpPercentage = 0;

			bonusIntUp = 0;
			bonusIntUpPercentage = 0;

			bonusMenUp = 0;
			bonusMenUpPercentage = 0;
			if (bonus != null) {
				foreach (BattleBonus b in bonus) {

					switch (b.target_parameter_type) {
						case 1: //最大HP
							// value_type 1 adds bonus_value as a flat amount. Any other value_type
							// is treated as a percentage.
							if (b.value_type == 1) {
								hpChanges += b.bonus_value;
							} else {
								// Products compound: bonuses of 0.1 and 0.2 give 1.1 * 1.2 = 1.32,
								// which becomes 0.32 after the final decrement.
								hpPercentageChanges *= (b.bonus_value + 1);
							}
							break;
						case 2: //物理攻撃力

							if (b.value_type == 1) {
								bonusStrUp += b.bonus_value;
							} else {
								// A percentage bonus counts only when its element is 0 or matches
								// this weapon's mElementalId. Otherwise it is dropped.
								if (b.m_elemental_id == 0) {
									bonusStrUpPercentage += b.bonus_value;
								}else if(b.m_elemental_id == this.mElementalId){
									bonusStrUpPercentage += b.bonus_value;
								}
							}
							break;
						case 3: //物理回復力

							if (b.value_type == 1) {
								bonusVitUp += b.bonus_value;
							} else {
								// Same element filter as the strength percentage.
								if (b.m_elemental_id == 0) {
									bonusVitUpPercentage += b.bonus_value;
								}else if(b.m_elemental_id == this.mElementalId){
									bonusVitUpPercentage += b.bonus_value;
								}
							}
							break;
						case 4: //魔法攻撃力
							if (b.value_type == 1) {
								bonusIntUp += b.bonus_value;
							} else {
								// No element filter here, so every magic percentage bonus counts.
								bonusIntUpPercentage += b.bonus_value;
							}
							break;
						case 5: //魔法回復力
							if (b.value_type == 1) {
								bonusMenUp += b.bonus_value;
							} else {
								bonusMenUpPercentage += b.bonus_value;
							}
							break;
						case 6: //ダメージUP
							if (b.value_type == 1) {
								damageUp += b.bonus_value;
							} else {
								damageUpPercentage *= (b.bonus_value + 1);
							}
							break;
						case 7: //ダメージ低減
							if (b.value_type == 1) {
								damageDown += b.bonus_value;
							} else {
								damageDownPercentage *= (b.bonus_value + 1);
							}
							break;
						case 8: //フィニッシュブローアップ
							if (b.value_type == 1) {
								swordDamageUp += b.bonus_value;
							} else {
								swordDamageUpPercentage *= (b.bonus_value + 1);
							}
							break;
						case 9: //クリティカルヒット発生率
							if (b.value_type == 1) {
								// Changes the weapon's own rate field instead of a separate total,
								// so a second run would compound it. The dataPrepared guard
								// prevents that.
								this.critical_hit_incidence_rate += b.bonus_value;
							} else {
								this.critical_hit_incidence_rate *= (b.bonus_value + 1);
							}
							break;
					    // Target types outside 1 to 9 are ignored.
					    default :
					        break;
					}

				}
			}

			// Turns the accumulated factors into extra fractions. With no matching bonuses these
			// four fields end at 0.
			hpPercentageChanges --;
			damageDownPercentage --;
			damageUpPercentage --;
            swordDamageUpPercentage--;

		}
		#endregion
	}

}
