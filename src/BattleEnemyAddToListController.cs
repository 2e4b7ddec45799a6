/*
 * Brings a reinforcement enemy into the battle. It raises reinForce, calls the unit's AddToList,
 * then places the unit on stage under the Battle object. Init must run first, and a reinForce
 * handler must be subscribed, because the event is invoked directly.
 */
using System;
using UnityEngine;

public class BattleEnemyAddToListController : MonoBehaviour {

	public delegate void ReinForce(BattlePlayer battlePlayer);

	public event ReinForce reinForce;
	
	private BattleDataManager battleDataManager;
	private BattleEnemyAddToStageController battleEnemyAddToStageController;
	
	public void Init(){
		battleEnemyAddToStageController = new BattleEnemyAddToStageController();
		battleDataManager = BattleDataManager.GetInstance();
	}
	
	public void AddToList(BattlePlayer battlePlayer){
		reinForce(battlePlayer);
		
		battlePlayer.AddToList(false);
 
		
		battleEnemyAddToStageController.ShowEnemy(battlePlayer.gameObject, battlePlayer.positionID, GameObject.Find("Battle"));
	}
	
	public void Destroy(){
		UnityEngine.Object.Destroy(this);
	}
		
}
