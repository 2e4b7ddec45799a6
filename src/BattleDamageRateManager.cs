/*
 * Owns the on-screen damage rate panel. Init creates it off screen under the UI container, and a
 * player's show and hide events either pass a score into it or park it away. Each handler
 * unsubscribes the player when it fires, so AddDamageRateEvent must be called again for each
 * event.
 */
using Game.Scene.Common;
using UnityEngine;

public class BattleDamageRateManager : MonoBehaviour {

	private GameObject battleDamageRateGameObject;

	private BattleDamageRate battleDamageRate;

	public void Init(){
		CreateDamageRate();
	}
	
	private void CreateDamageRate(){
		// It starts at x 1750, the same off-screen x that BattleDamageRate checks to bring the
		// panel back.
		battleDamageRateGameObject = InstantiateUtil.InstantiateObject("battleDamageRate","prefab/battleDamageRate", new Vector3(1750f,283f,0), Vector3.one, GameObject.Find("UIContainer").transform, true);
		battleDamageRateGameObject.layer = 5;
		battleDamageRate = battleDamageRateGameObject.GetComponent<BattleDamageRate>();
		battleDamageRate.init();
	}

	public void HideDamageRateHandler(BattlePlayer battlePlayer){
		if(battlePlayer != null){
			RemoveDamageRateEvent(battlePlayer);
		}
		battleDamageRate.HideScore();
	}

	private void ShowDamageRateHandler(BattlePlayer battlePlayer, int damageRate){
		RemoveDamageRateEvent(battlePlayer);
		battleDamageRate.ShowScore(damageRate);
	}

	public void Destroy(){
		battleDamageRate.HideScore();
		GameObject.Destroy(this);
		GameObject.Destroy(battleDamageRateGameObject);
	}

	public void AddDamageRateEvent(BattlePlayer battlePlayer){
		battlePlayer.sendShowDamageRate += ShowDamageRateHandler;
		battlePlayer.sendHideDamageRate += HideDamageRateHandler;
	}

	public void RemoveDamageRateEvent(BattlePlayer battlePlayer){
		battlePlayer.sendShowDamageRate -= ShowDamageRateHandler;
		battlePlayer.sendHideDamageRate -= HideDamageRateHandler;
	}
}
