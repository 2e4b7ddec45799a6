/*
 * Serializable master row for an NPC rarity, holding its level cap, sell price, training costs and
 * exp, sword-skill power rate, and the success rates and medal cost for unlimited training.
 */
namespace Game.MasterEntities
{
using System;

[Serializable]
public class MNpcCharacterRarity
{
    public int ID;
    /** 名称 */
    public string name;
    /** 最大Lv設定 */
    public int max_level;
    /** 売却価値設定 */
    public int sell_price;
    /** 育成の開始費用設定 */
    public int base_training_cost;
    /** 育成で上がるExpの値設定 */
    public int training_acquired_exp;
    /** レアリティ数値設定 */
    public int rarity_num;
    /** 必殺技の基礎威力に対する、NPCキャラクターの増加率 */
    public double sword_skill_power_rate;
    /** 上限越え育成のベースとなる上限越え育成コスト */
    public int base_unlimited_training_cost;
    /** 上限越え育成の基本成功図か千分率で表す */
    public double unlimited_training_base_success_rate;
    /** 上限極え育成のパートナー成功度加算を千分率で表す */
    public double unlimited_training_partner_success_rate;
    /** 上限越え育成で減少する勲章の数 */
    public int medal_num;
}
}
