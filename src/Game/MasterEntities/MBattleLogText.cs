/*
 * Serializable master row that ties an attached-effect category id to the log text shown when a
 * state change succeeds or fails.
 */
namespace Game.MasterEntities
{
using System;

/// <summary>
/// 戦闘ログメッセージ
/// </summary>
[Serializable]
public class MBattleLogText {

    public int ID;
    /** m_m_attached_effect_category*/
    public int	attached_effect_category_id;
    /** 状態変化のイベント成功時のメッセージ*/
    public string success_text;
    /** 状態変化のイベント失敗時のメッセージ*/
    public string failed_text;
}
}
