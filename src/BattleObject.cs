using System;
using System.Collections;
using UnityEngine;
using Game.Api.Model.BattleResponse.Player;

/// <summary>
/// 主人公達の攻撃オブジェクトの属性を持つアカウント
/// </summary>
public class BattleObject
{
    /// <summary>
    /// ダメージ量
    /// </summary>
    private double _damage = 0.0f;

    /// <summary>
    /// この攻撃中のダメージ量（実数値）
    /// </summary>
    public double damage 
    {
        get
        {
            return this._damage;
        }
        set
        { 	
			//ダメージ量が最小ダメージ量未満の場合は、
            //最小ダメージ量を設定する
            this._damage = Math.Max(value, minDamage);
        }
    }

    /// <summary>
    /// 最小ダメージ値
    /// </summary>
    private double minDamage = 1f;

    /// <summary>
    /// 連続人数、（フォローごとにこの値が増加します、連続攻撃系帰還スキル）
    /// </summary>
    public int comboTime;

    /// <summary>
    /// コンボ数属性別のダメージ用
    /// </summary>
    public System.Collections.Hashtable nextComboElementa;

    /// <summary>
    /// クリティカルかどうか
    /// </summary>
    public bool critica=false;

	/// <summary>
    /// 体力を調整する
    /// </summary>
    public double health;
}
