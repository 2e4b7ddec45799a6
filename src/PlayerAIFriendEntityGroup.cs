/*
 * Same group logic, but every member is built as a PlayerAIFriendEntity. PlayerTacticsAI's
 * battle-style code casts order.playerAIEntity with `as` and dereferences the result, so both
 * overrides must keep creating that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAIFriendEntityGroup : PlayerAIEntityGroup{

	public PlayerAIFriendEntityGroup(List<BattlePlayer> battleplayers) : base(battleplayers) {
	}

	protected override void CreateEntities() {
		playerAIEntities = new Dictionary<BattlePlayer, PlayerAIEntity>();
		foreach(BattlePlayer bp in battlePlayers) {
			playerAIEntities.Add(bp, new PlayerAIFriendEntity(bp));
		}
	}
	
	/// <summary>
	/// Same rebuild as the base, but new players get a PlayerAIFriendEntity.
	/// </summary>
	protected override void OrganizeEntities () {
		if(playerAIEntities == null) {
			CreateEntities();
		}
		
		Dictionary<BattlePlayer, PlayerAIEntity> orderedPairs = new Dictionary<BattlePlayer, PlayerAIEntity>();
		foreach(BattlePlayer bp in battlePlayers) {
			if(playerAIEntities.ContainsKey(bp)) {
				orderedPairs.Add(bp, playerAIEntities[bp]);
			}
			else
				orderedPairs.Add(bp, new PlayerAIFriendEntity(bp));
		}
		playerAIEntities = orderedPairs;
	}
}
