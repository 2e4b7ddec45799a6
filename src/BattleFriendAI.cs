/*
 * Picks the enemy with the lowest current HP as the target, with ties going to the lower
 * `listOrder`. The enemies are copied into a new list, so sorting does not reorder the data
 * manager's list. If the enemy list is empty, reading index 0 throws.
 */
using UnityEngine;
using System.Collections.Generic;


//choose target : attack the enemy who has a minimum Hp
public class BattleFriendAI
{
	public BattleFriendAI ()
	{
	}
	
	public BattlePlayer CreateTarget ()
	{
		BattleDataManager battleDataManager = BattleDataManager.GetInstance ();
		List<BattlePlayer> battleEnemyPlayerList = new List<BattlePlayer> ();		
		battleEnemyPlayerList.AddRange (battleDataManager.EnemiesList);

		if (battleEnemyPlayerList.Count == 1) {
			return battleEnemyPlayerList [0];
		}
		
		battleEnemyPlayerList.Sort (Compare);
		return battleEnemyPlayerList [0];
	}
	
	/// <summary>
	/// This never returns 0. Two players with equal HP and equal `listOrder` compare as 1.
	/// </summary>
	private int  Compare (BattlePlayer battlePlayer1, BattlePlayer battlePlayer2)
	{
		if (battlePlayer1.battlePropertyObject.currentOfHp < battlePlayer2.battlePropertyObject.currentOfHp) {
			return -1;
		} else if (battlePlayer1.battlePropertyObject.currentOfHp > battlePlayer2.battlePropertyObject.currentOfHp) {
			return 1;
		} else if (battlePlayer1.listOrder < battlePlayer2.listOrder) {
			return -1;
		} else {
			return 1;
		}
	}
}
