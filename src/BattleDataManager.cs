/*
 * Builds and holds the lists of battle units for the current section. Init is a coroutine that
 * makes fresh lists, loads battle data and speed settings, and preloads enemies. It then reads the
 * boss flag for CurrentOfSection and creates friends before enemies. Each creator or loader is
 * added as a component, awaited, then destroyed. LoadBattleData reads battleDataObject back
 * through GetInstance, so BATTLEDATAMANAGER must refer to this instance before Init runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.GlobalData;

using Game.Scene;

public class BattleDataManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for BattleAutoType. LoadBattleData writes this field directly, so that reset
	/// skips the setter and leaves the PlayerTacticsAI temp settings as they were.
	/// </summary>
	private static BattleAutoType battleAutoType = BattleAutoType.None;
	
	public bool hasBoss;
	
	public static BattleDataManager BATTLEDATAMANAGER;
	public static bool roundOverAndNextIsEnemy;
	public static int oldAttribute = 0;
	public bool isBattleUIInitFinish;
	public static bool hasQuit;
	public static bool isQuickBattle;
	public static BattlePlayer BattleLeader;
	public static BattleDetailData battleDetailData;
	
	public static BattleDataManager GetInstance(){
		return BATTLEDATAMANAGER;
	}
	
	//Battle Prepare
	public IEnumerator Init(){
		FriendsDeadList 	= new List<BattlePlayer>();
		EnemiesDeadList 	= new List<BattlePlayer>();
		AliveList	 		= new List<BattlePlayer>();
		battleDetailData	= new BattleDetailData();
		
		LoadBattleData();
		
		//Battle Enemies Preload
		var battleEnemiesPreloader = gameObject.AddComponent<BattleEnemiesPreloader>();
		yield return StartCoroutine(battleEnemiesPreloader.Init());
		Destroy(battleEnemiesPreloader);
		
		// A boss_battle_type of 1 is the only value that marks a boss section; CreateBattleEnemies
		// passes the flag on to the enemy creator.
		if(Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles[CurrentOfSection].boss_battle_type == 1){
			hasBoss = true;
		}else{
			hasBoss = false;
		}
		
		//Battle Friends
		yield return StartCoroutine(CreateBattleFriends());
		
		
		//Battle Enemies
		yield return StartCoroutine(CreateBattleEnemies());
		
	}
	
	/// <summary>
	/// The tutorial player always gets normal speed. Everyone else uses the saved preference, which
	/// defaults to 1 (quick) when nothing is stored.
	/// </summary>
	private void LoadBattleData(){
		
		BattleDataLoader battleDataLoader = new BattleDataLoader();	
		battleDataObject = battleDataLoader.LoadData();
		
		TotalOfSection = GetInstance().battleDataObject.totalOfSection;
		
		// Resets the scroll total that BattleEnemyAddToStageController adds to each enemy's x
		// position.
		BattlePosition.TOTAL_MOVE_DISTANCE = 0;
		
		if(Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()){
			isQuickBattle = false;
		}else{
			isQuickBattle = Convert.ToBoolean(PlayerPrefs.GetInt("isQuickForBattle", 1)); 
		}
		
		battleAutoType = BattleAutoType.None;
		
		Time.timeScale = 1.0f;
		
		SetBattleSpeed(isQuickBattle);
		
	}
		
	/// <summary>
	/// Quick mode halves the travel distances (1700 against 3400, 1533 against 3066) and uses a
	/// smaller camera interval and state speed. The values are static, so every reader sees the
	/// change at once.
	/// </summary>
	public static void SetBattleSpeed(bool isQuick){
		
		isQuickBattle = isQuick;
		
		if(isQuickBattle){
			BattlePosition.MOVE_DISTANCE = 1700;			
			BattlePosition.MAP_MOVE_DISTANCE = 1533;			
			BattleProcessAnimation.CAMERA_INTERVAL = 1200f;			
			BattleState.SPEED = 0.15f;	
			
		
		}else{
			BattlePosition.MOVE_DISTANCE = 3400;		
			BattlePosition.MAP_MOVE_DISTANCE = 3066;
			BattleProcessAnimation.CAMERA_INTERVAL = 2200f;
			BattleState.SPEED = 0.25f;
		}
		
	}	
	
	/// <summary>
	/// Appends to AliveList instead of replacing it, so Init must have created that list first. The
	/// last argument false means this is not a reinforcement wave.
	/// </summary>
	public IEnumerator CreateBattleEnemies(){
		BattleEnemiesCreator battleEnemiesCreator = gameObject.AddComponent<BattleEnemiesCreator>();
		yield return StartCoroutine(battleEnemiesCreator.Create(CurrentOfSection, hasBoss, false));		
		EnemiesList 	= battleEnemiesCreator.battlePlayerList;
		
		//destory battleEnemiesComponent
		Destroy(battleEnemiesCreator);
		
		AliveList.AddRange(EnemiesList);
		
		
		AssetbundleCameraAnimationLoader abloader = gameObject.AddComponent<AssetbundleCameraAnimationLoader>();
		yield return StartCoroutine(abloader.StartLoadAnimationAssetbundle(EnemiesList));
		Destroy(abloader);

		EffectResourceLoader.Instance.LoadEnemyUniqueBattleEffectTexture(EnemiesList);
		
	}

	private IEnumerator CreateBattleFriends(){

		BattleFriendsCreator battleFriendsCreator = gameObject.AddComponent<BattleFriendsCreator>();
		yield return StartCoroutine(battleFriendsCreator.Create());
		FriendsList 	= battleFriendsCreator.battlePlayerList;
		
		Destroy(battleFriendsCreator);
		
		AliveList.AddRange(FriendsList);
		
		EffectResourceLoader.Instance.LoadFriendUniqueBattleEffectTexture(FriendsList);

	}
	
	/// <summary>
	/// Same steps as CreateBattleEnemies, but with the boss flag false and the reinforcement flag
	/// true. The result goes only to ReinforceList, not AliveList. battlePlayerList is read after
	/// Destroy is called; Unity removes the component only at the end of the frame, and the held
	/// reference keeps its fields readable.
	/// </summary>
	public IEnumerator CreateBattleReinforce(){
		BattleEnemiesCreator battleEnemiesCreator = gameObject.AddComponent<BattleEnemiesCreator>();
		yield return StartCoroutine(battleEnemiesCreator.Create(CurrentOfSection, false, true));
		Destroy(battleEnemiesCreator);
		
		ReinforceList 	= battleEnemiesCreator.battlePlayerList;
		   
		AssetbundleCameraAnimationLoader abloader = gameObject.AddComponent<AssetbundleCameraAnimationLoader>();
		yield return StartCoroutine(abloader.StartLoadAnimationAssetbundle(ReinforceList));
		Destroy(abloader);

		EffectResourceLoader.Instance.LoadEnemyUniqueBattleEffectTexture(ReinforceList);
		
	}
	
	/// <summary>
	/// Applies each friend's own gear effects to itself, using each self-effect id of accessory,
	/// armor and weapon when both the item and the id are present, then every entry of
	/// attached_effect. Needs FriendsList, so call it after Init.
	/// </summary>
	public void initPlayerAdditional(){
		foreach(BattlePlayer p in FriendsList){
			if(p.battlePropertyObject.battleAccessory!=null && p.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self != null)
				AdditionalEffectFactory.createEffect(p, p, null, p.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self, false, true);
			if(p.battlePropertyObject.battleArmor!=null && p.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self != null)
				AdditionalEffectFactory.createEffect(p, p, null, p.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self, false, true);
			if(p.battlePropertyObject.battleWeapon!=null && p.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self != null)
				AdditionalEffectFactory.createEffect(p, p, null, p.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self, false, true);
			if(p.battlePropertyObject.attached_effect != null)
				for(int i = 0 ; i < p.battlePropertyObject.attached_effect.Count ; i++){
					AdditionalEffectFactory.CreateAdditionalEffect(p, p, p.battlePropertyObject.attached_effect[i], false, true);
				}
		}
	}
		
	
	/// <summary>
	/// Both getters read the quest battle at CurrentOfSection, so they describe the current section
	/// only.
	/// </summary>
	public int reinforce_execute_remaining_monster_number() {
  		return Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles[CurrentOfSection].reinforce_execute_remaining_monster_number;
	}
	public int Get_reinforce_last_count() {
		return Game.GlobalData.BattleData.battleResponsData.battleQuest.quest_battles[CurrentOfSection].reinforce_last_count;
	}
	
	/// <summary>
	/// A plain method, not UnityEngine.Object.Destroy; the component stays attached. ReinforceList,
	/// BattleFriendsAndEnemiesList and the statics keep their values.
	/// </summary>
	public void Destroy(){
		FriendsList = null;  
		EnemiesList = null;
		FriendsDeadList = null;
		EnemiesDeadList = null;
		AliveList = null;
		hasBoss = false;
		
		//normalize time scale!
		Time.timeScale = 1.0f;
	}
	
	public List<BattlePlayer> FriendsList{get;set;}
	public List<BattlePlayer> EnemiesList{get;set;}
	public List<BattlePlayer> ReinforceList{get;set;}
	public List<BattlePlayer> FriendsDeadList{get;set;}
	public List<BattlePlayer> EnemiesDeadList{get;set;}
	public List<BattlePlayer> AliveList{get;set;}
	public List<BattlePlayer> BattleFriendsAndEnemiesList{get;set;}
	public int CurrentOfSection{get;set;}
	public int TotalOfSection{get;set;}
	
	public BattleDataObject battleDataObject{get;set;}
		
	/// <summary>
	/// None and NoSkill both set NO_SKILL with no heal priority. DiscreetAI sets BALANCED with FLAT
	/// heal priority. Any other value is stored but leaves the tactics settings unchanged.
	/// </summary>
	public static BattleAutoType BattleAutoType{
		get{
			return battleAutoType;
		}
		set{
			battleAutoType = value;
			
			if(battleAutoType == BattleAutoType.None){
				PlayerTacticsAI.tempPlayerAIBattleStyle = PlayerAIBattleStyle.NO_SKILL;
				PlayerTacticsAI.tempPlayerAIHealPriority = PlayerAIHealPriority.NONE;
			}else if(battleAutoType == BattleAutoType.NoSkill){
				PlayerTacticsAI.tempPlayerAIBattleStyle = PlayerAIBattleStyle.NO_SKILL;
				PlayerTacticsAI.tempPlayerAIHealPriority = PlayerAIHealPriority.NONE;
			}else if(battleAutoType == BattleAutoType.DiscreetAI){
				PlayerTacticsAI.tempPlayerAIBattleStyle = PlayerAIBattleStyle.BALANCED;
				PlayerTacticsAI.tempPlayerAIHealPriority = PlayerAIHealPriority.FLAT;
			}
		}
	}
	
}
