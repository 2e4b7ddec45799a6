/*
 * Serializable master row for one combo band, with its range bounds, skill-point gain, damage
 * multiplier, combo level and the resource names for the combo and combo-broken effects.
 */
namespace Game.MasterEntities
{
using System;

[Serializable]
public class MBattleCombo {
    public int ID;
    /** コンボ */
    public int	combo_range_min;
    /** コンボ */
    public int	combo_range_max;
    /** スキルポイント増加量 */
    public int	skill_point;
    /** ダメージ倍率 */
    public double damage_rate;
    /** 現在のコンボレベル */
    public int	combo_level;
    /** コンボ演出リソース */
    public string	combo_effect_resource_name;
    /** コンボ崩壊演出リソース */
    public string	combo_broken_effect_resource_name;
    /** コンボレベルごとの演出リソースをここで指定 */
    public int	combo_effect_level;
}
}
