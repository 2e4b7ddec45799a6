using System.Collections;
using UnityEngine;

using Game.GlobalData;

using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;

/// <summary>
/// バトルプレイヤー作成の基底クラス
/// </summary>
public class BattlePlayersCreator : MonoBehaviour
{
    /// <summary>
    /// バトルが再生されているすべてのプレイヤーのリスト
    /// </summary>
    public List<BattlePlayer> battlePlayerList;

    /// <summary>
    /// バトル物の配列
    /// </summary>
    protected List<BattlePropertyObject> battlePropertyObjectsList;

    /// <summary>
    /// 配列の数の
    /// </summary>
    protected int numOfBattlePropertyObject;

    /// <summary>
    /// 作成中のゲームオブジェクト
    /// </summary>
    protected GameObject go;

    /// <summary>
    /// 作成処理（サブクラスで実装）
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator Create()
    {
        // The default yields once and creates nothing.
        yield return null;
    }

    public virtual IEnumerator Create(int currentOfSection,bool hasBoss,bool isReinforce = false)
    {
        yield return null;
    }
}
