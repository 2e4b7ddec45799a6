/*
 * Serializable master row saying which sword skill an NPC learns once a weapon category reaches a
 * given level and proficiency.
 */
namespace Game.MasterEntities
{
using System;

[Serializable]
public class MNpcSwordSkillProficiency
{

    public int ID;
    /** 霊装カテゴリID */
    public int m_weapon_category_id;
    /** 霊装カテゴリレベル */
    public int weapon_category_level;
    /** 習得に必要な霊装カテゴリポイント */
    public int proficiency;
    /** 必殺技ID */
    public int m_sword_skill_id;
}
}
