namespace Game.MasterEntities
{
using System;

/// <summary>
/// NPCキャラクター次回レベルアップまでの経験値マスタ
/// </summary>
[Serializable]
public class MNpcCharacterRequiredExp
{

    public int ID;
    /**
     * NPCキャラクターのIDと関連しています。
     * 
     * <ul>
     * <li>1が返却されるデータの場合、他パターンで参照されていない。IDが1以外の場合はmNpcCharacterとの紐づけあり。</li>
     * <li>このパターンは、紐づいている全mNpcCharacter等の成長タイプを確認し、「2:レベル成長
     * 」とされているデータのみ返却されます</li>
     * </ul>
     */
    public int m_exp_pattern_id;
    /** キャラクターレベル */
    public int character_level;
    /** 必要な経験値 */
    public int required_exp;
}
}
