/*
 * Serializable master row for an NPC character, holding its kind, experience pattern, growth type,
 * weapon category, element, min/max stat ranges, three unit-skill slots, messages, cost, NPC type
 * and sound id. GetMCharacterKind resolves the kind row from the global master data.
 */
namespace Game.MasterEntities
{
using System;

/// <summary>
/// NPCキャラクターマスタ
/// </summary>
[Serializable]
public class MNpcCharacter
{
    public int ID;
    /** キャラ種類ID */
    public int m_character_kind_id;
    /** 経験値パターンテーブルのID/npc_character_required_exp_hbで参照されるID */
    public int m_exp_pattern_id;
    /**
     * 成長タイプ
     * 
     * <ul>
     * <li>1:固定値</li>
     * <li>2:レベル成長</li>
     * </ul>
     * <p>
     * ※固定値が1で返却されるため、HPはminのみ、その他パラメータはminとmaxが設定されます
     * </p>
     */
    public int growth_type_id;
    /** 霊装種類ID */
    public int m_weapon_category_id;
    /// <summary>
    /// Element id, a plain int with no lookup shown.
    /// </summary>
    public int m_elemental_id;
    /** hp */
    public int hp_min;
    /** hp */
    public int hp_max;
    /** str */
    public int str_min;
    /** str */
    public int str_max;
    /** vit */
    public int vit_min;
    /** vit */
    public int vit_max;
    /** int */
    public int int_min;
    /** int */
    public int int_max;
    /** men */
    public int men_min;
    /** men */
    public int men_max;
    /// <summary>
    /// Three fixed unit-skill slots, each holding a skill id.
    /// </summary>
    public int m_unit_skill_1_id;
    public int m_unit_skill_2_id;
    public int m_unit_skill_3_id;
    /** 仲間にしたときに表示されるメッセージ */
    public string character_join_message;
    /** 通常時のメッセージ パーティに仲間入りしたときにメッセージが出る予定 */
    public string character_message;
    /** 使用霊器ポイント量 */
    public int cost;
    /** NPCキャラクタタイプマスタのIDが入っています。 */
    public int m_npc_character_type_id;
        /** m_m_sound ステージパーティ編成で他のパーティメンバーに必要人数制限を設定する場合、npc_character_type_idを設定していた項目を変更 */
        public int m_sound_id;
    /// <summary>
    /// Looks up characterKindHb by m_character_kind_id. It returns null when the table has not been
    /// loaded, and the as-cast also gives null for a value that is not an MCharacterKind.
    /// </summary>
    public MCharacterKind GetMCharacterKind()
    {
        if (GlobalData.MasterData.characterKindHb != null)
        {
            return GlobalData.MasterData.characterKindHb[this.m_character_kind_id] as MCharacterKind;
        }
        return null;
    }


}
}
