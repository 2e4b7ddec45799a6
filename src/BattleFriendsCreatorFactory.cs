/*
 * Adds a BattleFriendsCreator component to the scene object named Battle and returns it.
 */
using UnityEngine;
using Game.Scene.Battle;

public class BattleFriendsCreatorFactory : BattlePlayersCreatorFactory {
	public override BattlePlayersCreator CreateCreator() {
		return GameObject.Find("Battle").AddComponent<BattleFriendsCreator>();
	}
}
