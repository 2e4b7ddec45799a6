/*
 * Component that tags a dropped object with its monster drop data and a first-drop flag.
 */
using UnityEngine;
using Game.Api.Model;

public class BattleDrop : MonoBehaviour {

	public Game.Api.Model.BattleResponse.Battle.BattleQuestBattleMonsterDrop battleQuestBattleMonsterDrop;
	public bool isFirst = false;
}
