/*
 * Turns a given GameObject into a friendly player. It adds and initializes BattleFriend, then
 * assigns the data, id and friend type, and attaches character voice names. Last it sets the win
 * animation by sex and then by avatar resource name.
 */
using UnityEngine;
using Game.Scene.Battle;

public class BattleFriendFactory {
	public GameObject Create(GameObject go ,BattlePropertyObject battlePropertyObject , int playerID, string avatarResourceName ) {
		BattlePlayer battlePlayer = go.AddComponent<BattleFriend>();
		battlePlayer.Init ();

		battlePlayer.battlePropertyObject = battlePropertyObject;
		battlePlayer.playerID = playerID;
		battlePlayer.playerType = PlayerType.Friend;

		// Voice
		BattleVoiceAsset voice = go.AddComponent<BattleVoiceAsset>();
		voice.characterVoiceResourceName = new BattleVoiceGetter().GetCharacterVoiceResourceName(battlePropertyObject.masterID);
		voice.swordSkillVoiceResourceName = new BattleVoiceGetter().GetSwordSkillVoiceResourceName(battlePropertyObject.masterID);

		BattlePlayerActionSetter bpas = new BattlePlayerActionSetter ();

		// Expects the object to already carry a BattlePlayerAnimation. The avatar setting runs
		// after the sex setting, so it is applied last.
		BattlePlayerAnimation bpa = go.GetComponent<BattlePlayerAnimation> ();

		bpas.SetWinAnimationBySex (bpa.animationObject, battlePropertyObject.sex);

		bpas.SetWinAnimationByAvatarResourceName (bpa.animationObject, avatarResourceName);

		return go;
	}
}
