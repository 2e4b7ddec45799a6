/*
 * Data row for a monster, holding its base stats, critical hit rate, two unit-skill change groups,
 * a primary unit skill with its perform rate, size, boss and attack distance types, and resource
 * and voice names. The change groups keep ids and perform rates as parallel comma-separated
 * strings.
 */
using Game.GlobalData;

namespace Game.MasterEntities
{
public class MMonster {
	public int ID;
	/* 名称*/
	public string name;
	/** m_m_rarity*/
	public int m_rarity_id;
	/** m_mosnter_type*/
	public int m_monster_type_id;
	/** m_m_elemental*/
	public int m_elemental_id;
	/** 最大Hp*/
	public int hp;
	/* 力*/
	public int str;
	/* 命*/
	public int vit;
	/* 智*/
	public int intl;
	/* 精神力*/
	public int men;
	/// <summary>
	/// Stored as a float, like the other rate fields on this row.
	/// </summary>
	public float critical_hit_incidence_rate;
	/** m_monster_unit_skill_change_idに設定されているIDのリスト（カンマ区切り）*/
	public string m_monster_unit_skill_change_id_1;
	/** m_monster_unit_skill_change_idの数分設定値が必要*/
	public string unit_skill_change_1_perform_rate;
	/** m_monster_unit_skill_change_idに設定されているIDのリスト（カンマ区切り）*/
	public string m_monster_unit_skill_change_id_2;
	/** m_monster_unit_skill_change_idの数分設定値が必要*/
	public string unit_skill_change_2_perform_rate;
	public int m_unit_skill_id;
	/// <summary>
	/// A single float for the primary skill, unlike the change-group rates above, which are strings
	/// that must line up with their id lists.
	/// </summary>
	public float unit_skill_perform_rate;
	/** 3:中, 5:大*/
	public int size;
	public string avatar_resource_name;
	public string weapon_avatar_resource_name;
	public string motion_resource_name;
	public string attack_effect_resource_name;
	public string attackside_effect_resource_name;
	public string attack_sound_resource_name;
	/// <summary>
	/// Stored as a float and used by no method shown.
	/// </summary>
	public float disp_percent_rate;
	/**1：ボス, 2：通常ボス（イベント）*/
	public int boss_type;
	/**攻撃距離タイプ 1：近距離 2：中距離 3：遠距離*/
	public int attack_distance_type;
		public string character_voice_resource_name;
		public string sword_skill_voice_resource_name;

}
}
