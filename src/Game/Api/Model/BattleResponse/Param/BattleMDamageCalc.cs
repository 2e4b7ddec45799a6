/*
 * Holds the rate values passed to the damage formulas. There is one value for each mix of
 * attacking or defending, player or monster, and normal, sword skill or unit skill damage.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMDamageCalc
    {
        public double monster_normal_attack_calc_rate;

        public double monster_normal_defense_calc_rate;

        public double monster_sword_skill_defense_calc_rate;

        public double monster_unit_skill_defense_calc_rate;

        public double monster_unit_skill_attack_calc_rate;

        public double player_normal_attack_calc_rate;

        public double player_normal_defense_calc_rate;

        public double player_sword_skill_attack_calc_rate;

        public double player_unit_skill_attack_calc_rate;

        // 被攻撃時のユニットスキルのダメージ計算式へ渡す倍率
        public double player_unit_skill_defense_calc_rate;

        public double player_sword_skill_defense_calc_rate;

        public double monster_sword_skill_attack_calc_rate;

        public int ID;
    }
}
