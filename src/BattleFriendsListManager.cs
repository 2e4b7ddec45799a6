/*
 * Holds one shared instance that works on the friends in `BattleDataManager`.
 * `SetOriginalPosition` tells every friend to record its position.
 * `ResetBattleFriendsAndEnemiesList` writes null into each slot of the friends-and-enemies list
 * that holds a friend who is still Fighting and not paralysed. Slots are nulled rather than
 * removed, so the list keeps its length and indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse;

public class BattleFriendsListManager
{
	private List<BattlePlayer> battleFriendsAndEnemiesList;

	private static BattleFriendsListManager BATTLEFRIENDSLISTMANAGER = new BattleFriendsListManager ();
	public static BattleFriendsListManager GetInstance ()
	{
		return BATTLEFRIENDSLISTMANAGER;
	}
	
	public void  SetOriginalPosition ()
	{
		foreach (BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList) {
			battlePlayer.SetOriginalPosition();
		}
	}
	
	public void ResetBattleFriendsAndEnemiesList ()
	{
		battleFriendsAndEnemiesList = BattleDataManager.GetInstance ().BattleFriendsAndEnemiesList;
		for (int i = 0; i < battleFriendsAndEnemiesList.Count; i++) {
			BattlePlayer battlePlayer = battleFriendsAndEnemiesList [i];
			// The null guard matters because slots nulled on an earlier call stay null.
			if (battlePlayer!=null&&battlePlayer.playerType == PlayerType.Friend && battlePlayer.playerStatus == PlayerStatus.Fighting && battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis) {
				battleFriendsAndEnemiesList [i] = null;
			}
		}
	}
}
