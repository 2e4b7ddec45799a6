/*
 * Places one enemy object on the battle stage and starts its entrance. ShowEnemy wraps the enemy
 * in a new container on layer 9 under the given parent and positions it from the enemy slot table.
 * It then plays a sound and a spawn effect and fades the unit in. When the unit reports that its
 * fade-in is done, the handler unsubscribes and raises sendFadeInComplete with this controller.
 */
using UnityEngine;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene.Common;

public class BattleEnemyAddToStageController {
	
	public delegate void SendFadeInComplete(
			BattleEnemyAddToStageController battleEnemyAddToStageController);
	
	public event SendFadeInComplete sendFadeInComplete;
	

	public void ShowEnemy(GameObject go, int positionIndex, GameObject parent){
		GameObject enemyContainer = new GameObject();
		enemyContainer.name = "enemyContainer_"+go.name;
		enemyContainer.layer = 9;
		
		enemyContainer.transform.parent = parent.transform;
		enemyContainer.transform.localScale = Vector3.one;
		enemyContainer.transform.localPosition = Vector3.zero;
		
		enemyContainer.AddComponent<SwordSkillEventHandler>();
		go.AddComponent<BattleGemGoldCreator>();
		
		go.transform.parent = enemyContainer.transform;
		
		// The x position is shifted by how far the stage has scrolled; for example, a slot x of
		// 200 with 1700 already moved gives 1900.
		go.transform.localPosition = BattlePosition.enemiesPositionArray[positionIndex];
		
		go.transform.localPosition = new Vector3(go.transform.localPosition.x + BattlePosition.TOTAL_MOVE_DISTANCE, go.transform.localPosition.y, go.transform.localPosition.z);
		
		// Human skeletons, child skeletons included, are flipped on the x axis. Scale is set to
		// one in every case afterwards.
		if(!go.GetComponent<SpineAsset>().isHuman){
			go.transform.localScale = Vector3.one;
		}else{
			go.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
			foreach(SkeletonAnimation animation in go.GetComponentsInChildren<SkeletonAnimation>(true)){
				animation.skeleton.FlipX = true;
			}
			
		}
		go.transform.localScale = Vector3.one;
		
		new CriAtomSourceCreator().CreateSE("SE_020002");
		

		BattlePropertyObject enemyPropertyObject = go.GetComponent<BattlePlayer>().battlePropertyObject;
		MMonster monsterMaster = Game.GlobalData.MasterData.monsterHb[enemyPropertyObject.masterID] as MMonster;
		
		string effName = "efyui_0001";
		// Monster size 0 uses the first effect, and sizes 1 and 2 use the second. Any other size
		// keeps the first.
		if(monsterMaster.size == 0){
			effName = "efyui_0001";
		}else if(monsterMaster.size == 1){
			effName = "efyui_0002";
		}else if(monsterMaster.size == 2){
			effName = "efyui_0002";
		}
		
		// The effect sits 80 above the unit and 1999 lower on z, and it takes the unit's layer
		// once it is created.
		EffectManager.Instance.InstantiateEffect(effName, new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 80, go.transform.localPosition.z - 1999), Vector3.one, GameObject.Find("Battle/Effect").transform, (ef)=>{
			ef.layer = go.layer;
		});
		
		go.SetActive(true);
		
		// Attached before FadeIn starts, because fade-in completion is reported only through this
		// event.
		go.GetComponent<BattlePlayer>().sendFadeInComplete += new BattlePlayer.VoidDelegate(ShowEnemyCompleteHandler);			
			
		go.GetComponent<BattlePlayer>().SetOriginalPosition();
			
		go.GetComponent<BattlePlayer>().FadeIn();
			
		go.GetComponent<BattlePlayer>().CreateBossAura();
		go.GetComponent<BattlePlayer>().boss_type = monsterMaster.boss_type;
			
		go.GetComponent<BattlePlayerAnimation>().SetAnimationSpeed(BattleDataManager.isQuickBattle);
			
	}
	
	private void ShowEnemyCompleteHandler(BattlePlayer battlePlayer){
 
			// Removing with a new delegate instance works because delegates compare by target and
			// method, so this detaches the handler that ShowEnemy added.
			battlePlayer.sendFadeInComplete -= new BattlePlayer.VoidDelegate(ShowEnemyCompleteHandler);

			if(sendFadeInComplete != null){
				sendFadeInComplete(this);
			}
			
	}
}
