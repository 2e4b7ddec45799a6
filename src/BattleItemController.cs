/*
 * Applies battle items to allied players and checks whether they can be used. The effect fields of
 * an item choose which medicine classes run, and each class is looked up by type name in the
 * running assembly. Results come back as HP ratios. It also records each used item as a
 * single-count copy in the drop manager's used list.
 */
using UnityEngine;
using Game.GlobalData;
using System.Collections.Generic;
using System.Reflection;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model;
using Game.Scene.Battle;

/// <summary>
/// One entry for each friend the item worked on: the player ID, the player itself and its HP ratio
/// after use.
/// </summary>
public class ItemUsedRespon
{
    public bool used;
    public int index;
    public float hpPercent;
    public BattlePlayer battlePlayer;
}

public class BattleItemController
{
    
    public BattleItemController()
    {

    }

    /// <summary>
    /// アイテム一覧を使用するメソッド
    /// </summary>
    /// <param name="item">アイテム</param>
    public static List<ItemUsedRespon> useItemForAllBattlePlayer(BattleItemScript item)
    {
        List<ItemUsedRespon> respon = new List<ItemUsedRespon>();
        //味方プレーヤーのリストをループ
        for (int i = 0; i < BattleDataManager.GetInstance().FriendsList.Count; i++)
        {
            // Only friends the item worked on get an entry; an empty list means it affected no
            // one.
            bool usedPlayer = useItemFunction(BattleDataManager.GetInstance().FriendsList[i], item.battleItem);
            if (usedPlayer)
            {
                ItemUsedRespon oneRespon = new ItemUsedRespon();                
                oneRespon.index = BattleDataManager.GetInstance().FriendsList[i].playerID;
                oneRespon.battlePlayer = BattleDataManager.GetInstance().FriendsList[i];
                // HP ratio as a float: 450 current of 600 total gives 0.75.
                oneRespon.hpPercent = (float)BattleDataManager.GetInstance().FriendsList[i].battlePropertyObject.currentOfHp / BattleDataManager.GetInstance().FriendsList[i].battlePropertyObject.totalOfHp;
                respon.Add(oneRespon);
            }
        }
        return respon;
    }

    /// <summary>
    /// 指定したプレーヤーのみアイテムを使用
    /// </summary>
    /// <param name="battlePlayer">プレーヤーのインスタンス</param>
    /// <param name="item">アイテム</param>
    /// <returns>使用後のHP割合（使用できなかった場合は-1）</returns>
    public static float useItemForBattlePlayer(BattlePlayer battlePlayer, BattleItemScript item)
    {
        // Returns -1 when the item had no effect, otherwise the new HP ratio; 300 of 1200 gives
        // 0.25.
        float failedPlayer = -1f;
        bool usedPlayer = useItemFunction(battlePlayer, item.battleItem);
        if (usedPlayer)
        {
            failedPlayer = (float)battlePlayer.battlePropertyObject.currentOfHp / battlePlayer.battlePropertyObject.totalOfHp;
        }
        return failedPlayer;
    }

    /// <summary>
    /// アイテム機能名に検索してスキャン使う処理
    /// </summary>
    /// <param name="battlePlayer">プレーヤー</param>
    /// <param name="item">アイテム</param>
    private static bool useItemFunction(BattlePlayer battlePlayer,BattleItem item)
    {
        // The heal, state and revive checks are independent. An item matching several runs each
        // medicine in turn, and the last one run decides the returned result.
        bool usedPlayer = false;
        if (item.effect.heal_rate > 0)
        {
            //回復アイテムを使う場合(回復)
            MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("BackOfLiveMedicine",false) as MedicineBase;
            usedPlayer = medicine.Calculation(battlePlayer, item);
        }
        //状態付与・解除アイテムを使う場合
        if (item.GetAddAttachedEffectDetail() != null || item.GetRemovalAttachedEffectCategoryId() > 0)
        {
            // Each medicine type name must match a class in this assembly exactly, case included,
            // and that class must derive from MedicineBase.
            MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("AddSubStateMedicine",false) as MedicineBase;
            usedPlayer = medicine.Calculation(battlePlayer, item);
        }
        //復活アイテムを使う場合(復活)
        if (item.effect.is_revive == true)
        {
            MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("ResurrectionMedicine",false) as MedicineBase;
            usedPlayer = medicine.Calculation(battlePlayer,item);
        }
        return usedPlayer;
    }

    /// <summary>
    /// アイテムが使用可能かをチェックする処理
    /// </summary>
    /// <param name="battlePlayer">プレーヤー</param>
    /// <param name="item">アイテム</param>
    public static bool CheckItemCanUse(BattlePlayer battlePlayer, BattleItem item)
    {
        bool canUse = false;
        // A player in Normal status may only use heal or state items; any other status allows only
        // revive items. The last matching check decides, so for an item that both heals and
        // changes state, the state check's answer wins.
        if (battlePlayer.playerStatus == PlayerStatus.Normal)
        {
            if (item.effect.heal_rate > 0)
            {
                //回復アイテムを使う場合(回復)
                MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("BackOfLiveMedicine", false) as MedicineBase;
                canUse = medicine.CheckIsCanUse(battlePlayer, item);
            }
            //状態付与・解除アイテムを使う場合
            if (item.GetAddAttachedEffectDetail() != null || item.GetRemovalAttachedEffectCategoryId() > 0)
            {
                MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("AddSubStateMedicine", false) as MedicineBase;
                canUse = medicine.CheckIsCanUse(battlePlayer, item);
            }
        }
        else
        {
            //復活アイテムを使う場合(復活)
            if (item.effect.is_revive == true)
            {
                MedicineBase medicine = Assembly.GetExecutingAssembly().CreateInstance("ResurrectionMedicine", false) as MedicineBase;
                canUse = medicine.CheckIsCanUse(battlePlayer, item);
            }
        }
        return canUse;
    }


    //使用したアイテムをコピーして使用済みリストに追加する
    public static void CopyItemAndAddToList( BattleItem battleitem)
    {
        // A fresh item with count 1 is added on every call, so using the same item twice gives two
        // entries.
        BattleItem item = new BattleItem();

        item.count = 1;
        item.id = battleitem.id;
        item.item_type = battleitem.item_type;
        item.m_item_id = battleitem.m_item_id;
        item.name = battleitem.name;

        BattleEnemyDropManager.usedBattleItems.Add(item);
    }
}
