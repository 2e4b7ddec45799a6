/*
 * Serializable master row for a character kind, holding names, sex type, description, rarity id,
 * avatar, motion, effect, sound and voice resource names, and attack distance type.
 * GetMNpcCharacterRarity looks up the matching rarity row in the global master data.
 */
namespace Game.MasterEntities
{
using System;

/// <summary>
/// キャラ種類分マスタ
/// 同じキャラの衣装やモーションは違うが、属性、攻撃方法等は同じパラメタ
/// </summary>
[Serializable]
public class MCharacterKind
{
    public int ID;
    /** 名称 */
    public string name;
    /** 英名 */
    public string name_english;
    /**
     * 性別
     * 
     * <ul>
     * <li>1:男</li>
     * <li>2:女</li>
     * <li>3:なし</li>
     * </ul>
     */
    public int sex_type;
    /** 説明 */
    public string description;
    /** m_rarity */
    public int m_rarity_id;
    /** アバターリソース名称 */
    public string avatar_resource_name;
    /** ウエポンアバターリソース名称 */
    public string weapon_avatar_resource_name;
    /** モーションリソース名称 */
    public string motion_resource_name;
    /** 攻撃画像リソース名称 */
    public string attack_effect_resource_name;
    /** アタック側エフェクトリソース名称 */
    public string attackside_effect_resource_name;
    /** アタックサウンドリソース名称 */
    public string attack_sound_resource_name;
    /** 必殺技エフェクトリソース名称 */
    public string sword_skill_effect_resource_name;
    /** 必殺技サウンドリソース名称 */
    public string sword_skill_sound_resource_name;
    /** ガチャ結果発表時のキャラクターのコメントを使う */
    public string head_name;
    /** 英語名称 String */
    public string long_name;
    /// <summary>
    /// Voice resource names stored alongside the other resource names;
    /// character_voice_comment_numbers is kept as a string.
    /// </summary>
    public string character_voice_resource_name;
    public string sword_skill_voice_resource_name;
    public string character_voice_comment_numbers;
        /** 1：近距離 2：中距離 3：遠距離 */
        public int attack_distance_type;
        /** ガチャ演出で使うキャラクターボイスのリソース名称 */
        public string gacha_voice_resource_name;

    /// <summary>
    /// Looks up npcCharacterRarityHb by this kind's m_rarity_id. It returns null when that table
    /// has not been loaded, and the as-cast also gives null when the stored value is not an
    /// MNpcCharacterRarity.
    /// </summary>
    public MNpcCharacterRarity GetMNpcCharacterRarity()
    {
        if (GlobalData.MasterData.npcCharacterRarityHb != null)
        {
            return GlobalData.MasterData.npcCharacterRarityHb[this.m_rarity_id] as MNpcCharacterRarity;
        }
        return null;
    }
}
}
