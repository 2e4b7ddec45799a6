/*
 * Lazily created singleton that opens a detail panel for a character or monster. Each Show method
 * clones the unit's object, resets the clone's skeleton animation and hands it to a
 * BattleUnitDetail prefab under UIContainer. isDetailShow works as a latch: once it is true, both
 * methods return at once. It starts true for the tutorial player, so no panel opens for them until
 * something clears the flag.
 */
using UnityEngine;

public class BattleDebugManager  {

	public bool isDetailShow = false;

	public BattleDebugManager() {
		if(Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()){
			isDetailShow = true;
		}
	}
	public static BattleDebugManager sharedInstance = null;
		
	public static BattleDebugManager GetInstance() {
	  if ( sharedInstance == null ) {
	    sharedInstance = new BattleDebugManager();
	  }
	  return sharedInstance;
	}
	
	/// <summary>
	/// Any earlier panel with the same name is destroyed first, so only one is on screen. Nothing
	/// in this class sets the latch back to false.
	/// </summary>
	public void ShowDebugInfo(GameObject character, BattlePlayer battlePlayer){
		if(isDetailShow){
			return;
		}
		
		isDetailShow = true;

		GameObject characterGameObject = GameObject.Find("battleCharacterDetail");
									
		if(characterGameObject != null){
			Object.Destroy(characterGameObject);
		}
		
		GameObject spineObjectTemp = (GameObject)Object.Instantiate(character);
		spineObjectTemp.GetComponent<SkeletonAnimation>().Reset();
		
		GameObject obj = Game.Scene.Common.InstantiateUtil.InstantiateObject("battleCharacterDetail", "prefab/BattleUnitDetail", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform, false);
		BattleUnitDetail battleUnitDetail = obj.GetComponent<BattleUnitDetail>();
		battleUnitDetail.SetPlyerCharacter(spineObjectTemp, battlePlayer);
		
		
	}
	public void ShowMonsterDebugInfo(GameObject monster, BattlePlayer battleEnemy){
		if(isDetailShow){
			return;
		}
		
		isDetailShow = true;
	
	
		GameObject characterGameObject = GameObject.Find("battleMonsterDetail");
									
		if(characterGameObject != null){
			Object.Destroy(characterGameObject);
		}
		
		GameObject spineObjectTemp = (GameObject)Object.Instantiate(monster);
		spineObjectTemp.GetComponent<SkeletonAnimation>().Reset();

		GameObject obj = Game.Scene.Common.InstantiateUtil.InstantiateObject("battleMonsterDetail", "prefab/BattleUnitDetail", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform, false);	
		BattleUnitDetail battleUnitDetail = obj.GetComponent<BattleUnitDetail>();
		battleUnitDetail.SetMonsterInfo(spineObjectTemp, battleEnemy);
		
	}
		


}
