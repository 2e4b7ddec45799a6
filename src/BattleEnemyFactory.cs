/*
 * Turns a given GameObject into an enemy. It adds a BattleEnemy component, resets its skeleton
 * animations, hides the skeleton, and assigns the data, id and enemy type. It then attaches voice
 * resource names looked up by master id.
 */
using UnityEngine;
using Game.Scene.Battle;
using Game.Api.Model.BattleResponse.Param;

public class BattleEnemyFactory {
	public GameObject Create(GameObject go ,BattlePropertyObject battlePropertyObject , int playerID) {
		BattlePlayer battlePlayer = go.AddComponent<BattleEnemy>();

		battlePlayer.GetComponent<SkeletonAnimation> ().Reset ();

		foreach (SkeletonAnimation sa in battlePlayer.GetComponentsInChildren<SkeletonAnimation>()) {
			sa.Reset ();
		}

		// アニメ読み込み完了まで、スケルトンを非表示にする
		battlePlayer.GetComponent<SkeletonAnimation> ().skeleton.A = 0.0f;

		battlePlayer.battlePropertyObject = battlePropertyObject;
		battlePlayer.playerID = playerID;
		battlePlayer.playerType = PlayerType.Enemy;

		// Voice
		BattleVoiceAsset voice = go.AddComponent<BattleVoiceAsset>();
		// Both names come from BattleVoiceGetter using the monster lookups, keyed by the monster
		// master id.
		voice.characterVoiceResourceName = new BattleVoiceGetter().GetMonsterVoiceResourceName(battlePropertyObject.masterID);
		voice.swordSkillVoiceResourceName = new BattleVoiceGetter().GetMonsterSwordSkillVoiceResourceName(battlePropertyObject.masterID);

		return go;
	}
}
