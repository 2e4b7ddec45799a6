/*
 * Serializable master row saying which sword skill a hero learns once a weapon category reaches a
 * given level and proficiency.
 */
using System;

namespace Game.MasterEntities
{
[Serializable]
public class MHeroSwordSkillProficiency
{
    public int ID;
    /** 武器カテゴリID */
    public int m_weapon_category_id;
    /** 武器カテゴリレベル */
    public int weapon_category_level;
    /** 習得に必要な武器カテゴリポイント */
    public int proficiency;
    /** 武器必殺技ID */
    public int m_sword_skill_id;
}
}
