/*
 * Shows the running combo count in a battle through up to two combo-value objects and a combo
 * effect, and maps the last count to master-data combo levels. A player's show and hide events are
 * subscribed through AddComboTimeEvent, and each handler unsubscribes that player when it fires.
 * Start must run before any event arrives, because the handlers use the effect it creates. Destroy
 * tears down the display objects and the effect, then removes this component.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene.Common;

public class BattleComboManager : MonoBehaviour {
	
	private GameObject battleComboValueGameObject1,battleComboValueGameObject2;

	/// <summary>
	/// Last combo count shown; zero means none yet, which the level lookups treat as level 1 and
	/// Destroy uses to skip the effect teardown.
	/// </summary>
	private int lastComboTime;

	private BattleComboValue battleComboValue;

	private BattleComboEffect battleComboEffect;

	private void Start(){
		battleComboEffect = new BattleComboEffect();
	}

	public void HideComboTimeHandler(BattlePlayer battlePlayer){
		if(battlePlayer != null){
			RemoveComboTimeEvent(battlePlayer);
		}
		if(battleComboValue != null){
			battleComboValue.HideScore();
			battleComboEffect.Destroy(lastComboTime, true);
		}
	}

	/// <summary>
	/// Both slots empty: slot 1 is created. Only slot 2 filled: slot 2 is hidden and slot 1
	/// created. Otherwise slot 1 is hidden and slot 2 is used.
	/// </summary>
	private void ShowComboTimeHandler(BattlePlayer battlePlayer, int comboTime){
		if(battleComboValueGameObject1 == null && battleComboValueGameObject2 == null){
			battleComboValueGameObject1 = ShowScore(battleComboValueGameObject1, comboTime);
		} else if(battleComboValueGameObject1 == null){
			HideScore(battleComboValueGameObject2);
			battleComboValueGameObject1 = ShowScore(battleComboValueGameObject1, comboTime);
		} else {
			HideScore(battleComboValueGameObject1);
			battleComboValueGameObject2 = ShowScore(battleComboValueGameObject2, comboTime);
		}
		battleComboEffect.Update(comboTime);
		// After one update the player is unsubscribed, so AddComboTimeEvent must be called again
		// to receive the next count.
		RemoveComboTimeEvent(battlePlayer);
		lastComboTime = comboTime;
	}

	/// <summary>
	/// Only a newly created object gets the score and the effect; an object that already exists is
	/// returned as it is.
	/// </summary>
	private GameObject ShowScore(GameObject go, int comboTime){
		if(go == null){
			go = CreateBattleComboValueGameObject();
			battleComboValue = go.GetComponent<BattleComboValue>();
			battleComboValue.ShowScore(comboTime);
			battleComboEffect.ShowEffect();
		}
		return go;
	}

	private void HideScore(GameObject go){
		go.GetComponent<BattleComboValue>().HideScore();
	}

	private GameObject CreateBattleComboValueGameObject(){
		GameObject go = InstantiateUtil.InstantiateObject("battleComboValue","prefab/battleComboValue", new Vector3(-110f,60f,0f), new Vector3(.65f,.65f,1f),GameObject.Find("UIContainer").transform, true);
		// Layer 5 is Unity's built-in UI layer.
		go.layer = 5;
		battleComboValue = go.GetComponent<BattleComboValue>();
		return go;
	}

	public void Destroy(){
		MyDebug.Log("Destroy Combo Value!");
		if(battleComboValueGameObject1 != null || battleComboValueGameObject2 != null) {
			battleComboValue.HideScore();
			BattlePlayerAttributeCalculator.ClearComboTime();
		}
		if(battleComboValueGameObject1 != null){
			GameObject.Destroy(battleComboValueGameObject1);
			battleComboValueGameObject1 = null;
		}

		if(battleComboValueGameObject2 != null){
			GameObject.Destroy(battleComboValueGameObject2);
			battleComboValueGameObject2 = null;
		}

		if(lastComboTime > 0){
			// The effect teardown flag is true only while enemies remain in the battle data.
			battleComboEffect.Destroy(lastComboTime, BattleDataManager.GetInstance().EnemiesList.Count > 0 ? true : false);
		}
		GameObject.Destroy(this);
	}

	public void AddComboTimeEvent(BattlePlayer battlePlayer){
		battlePlayer.sendShowComboTime += ShowComboTimeHandler;
		battlePlayer.sendHideComboTime += HideComboTimeHandler;
	}

	public void RemoveComboTimeEvent(BattlePlayer battlePlayer){
		battlePlayer.sendShowComboTime -= ShowComboTimeHandler;
		battlePlayer.sendHideComboTime -= HideComboTimeHandler;
	}

	/// <summary>
	/// Show add spirit effect to panel with different combo level
	/// </summary>
	/// <returns>The combo level.</returns>
	public int GetComboLevel(){
		if(lastComboTime == 0)
			return 1;
		// Counts above the master maximum are clamped before lookup, e.g. with a maximum of 50, a
		// count of 72 looks up 50.
		int maxMBattleCombo = MasterData.GetMaxMBattleCombo();
		int selectVal = lastComboTime > maxMBattleCombo ? maxMBattleCombo : lastComboTime;
		MBattleCombo battleCombo = MasterData.GetMBattleComboByComboRangeMin(selectVal);
		return battleCombo.combo_level;
	}

	public int GetEffectComboLevel(){
		if(lastComboTime == 0)
			return 1;
		int maxMBattleCombo = MasterData.GetMaxMBattleCombo();
		int selectVal = lastComboTime > maxMBattleCombo ? maxMBattleCombo : lastComboTime;
		MBattleCombo battleCombo = MasterData.GetMBattleComboByComboRangeMin(selectVal);
		// A missing master row falls back to level 1.
		if(battleCombo == null){
			return 1;
		}
		return battleCombo.combo_effect_level;
	}

	public MBattleCombo GetMBattleCombo(){
		// Looks up the raw count, without the clamp used by the level methods.
		MBattleCombo battleCombo = MasterData.GetMBattleComboByComboRangeMin(lastComboTime);
		return battleCombo;
	}

	public int GetComboTime(){
		return lastComboTime;
	}
}
