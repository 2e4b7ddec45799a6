/*
 * Serializable master row that gives a particular NPC character its own sword skill at a given
 * weapon category level.
 */
namespace Game.MasterEntities
{
using System;

/// <summary>
/// NPC固有必殺技習得テーブル
/// </summary>
[Serializable]
public class MNpcUniqueSwordSkillProficiency
{
    public int ID;
    /** NPCキャラクターID */
    public int m_npc_character_id;
    /** 霊装カテゴリレベル */
    public int weapon_category_level;
    /** 必殺技ID */
    public int m_sword_skill_id;
}
}
