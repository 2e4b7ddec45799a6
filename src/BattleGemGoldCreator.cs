/*
 * Spawns and animates the items that come out of battle: sword-skill gems, gold coins and item
 * drops around a defeated dropper, plus combo gems near the order-ball panel. Each item is moved
 * by a chain of HOTween tweens, where each `OnComplete` callback starts the next leg and the last
 * one destroys the object. A gem carries a `BattleGemGold` naming its owner and flies to that
 * player, adding one sword skill point. Gold and drops fly to a header point, and each drop adds
 * one to the UI drop count. Gold and drops wait in `battleGoldList` and `battleDropsList` until
 * the first of them finishes falling in, and that callback sends every listed object on and clears
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using pumpkin.display;
using Game.Manager;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;
using Game.Scene.Common;

public class BattleGemGoldCreator : MonoBehaviour
{
	/// <summary>
	/// `Random.Range` with ints excludes the maximum, so the horizontal spread is -50 to 49.
	/// </summary>
	const int RANGE = 50;
	/// <summary>
	/// This is the height above a player that gems fly to, and the inner edge of the negative combo
	/// gap.
	/// </summary>
	const int CENTER = 60;
	/// <summary>
	/// Combo offsets come from -100 to 100, and `GetRandom` rejects values strictly between -60 and
	/// 60 except 0.
	/// </summary>
	const float COMBO_REGION_MAX = 100f;
	const float COMBO_REGION_MIN = 60f;
	private static float scale = 0.65f;
	
	private enum ItemType {GEM,GOLD,DROPS};
	
	
	/// <summary>
	/// These lists hold gold and drop objects until the first fall-in callback flies them all and
	/// clears the list.
	/// </summary>
	public List<GameObject> battleGoldList = new List<GameObject> ();
	public List<GameObject> battleDropsList = new List<GameObject> ();
	
	public void Create (BattlePlayer dropper)
	{		
		foreach (BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList) {
			// Each call replaces the friend's `gemList` instead of adding to it.
			battlePlayer.gemList = new List<GameObject>();
			// Each friend gets one gem per point of `addSwordSkillPoint`, so 0 points gives no
			// gems.
			for (int i = 0; i < battlePlayer.battlePropertyObject.addSwordSkillPoint; i++) {
				GameObject battleGemGold = InstantiateUtil.InstantiateObject ("BattleSSBall", "prefab/uniswf", 
				    new Vector3 (dropper.transform.localPosition.x + Random.Range (-RANGE, RANGE),
				             dropper.transform.localPosition.y + Random.Range (0, 12),
				             dropper.transform.localPosition.z + Random.Range (-1999f, 1999f)),
				    new Vector3 (scale, scale, 1),GameObject.Find ("Battle/Effect").transform,true);
				battleGemGold.layer = 9;
		        UniswfMovieClip gemMc=battleGemGold.AddComponent<UniswfMovieClip>();
				gemMc.Create("BattleUI.swf:ssBall", true, false, false, true);
				BattleGemGold battleGD=battleGemGold.AddComponent<BattleGemGold>();
				battleGD.battlePlayer=battlePlayer;
				battlePlayer.gemList.Add(battleGemGold);
				SetGemGoldDrops (battleGemGold,ItemType.GEM);				
			}
			// The limit is re-rolled on every check and is 0 or 1. At i=0 the loop runs only if it
			// rolls 1, and at i=1 it can never continue, so each friend drops at most one coin,
			// half the time.
			for (int i = 0; i < Random.Range(0,2); i++) {
				GameObject battleGemGold = InstantiateUtil.InstantiateObject ("BattleGold", "prefab/uniswf", 
				    new Vector3 (dropper.transform.localPosition.x + Random.Range (-RANGE, RANGE),
				             dropper.transform.localPosition.y + Random.Range (0, 12),
				             dropper.transform.localPosition.z + Random.Range (-1999f, 1999f)),
				    new Vector3 (scale, scale, 1),GameObject.Find ("Battle/Effect").transform,true);
				battleGemGold.layer = 9;
				
				UniswfMovieClip freeCMc=battleGemGold.AddComponent<UniswfMovieClip>();
				freeCMc.Create("BattleUI.swf:coin", true, false, false, true);
				
				battleGoldList.Add (battleGemGold);

				SetGemGoldDrops (battleGemGold,ItemType.GOLD);
			}
		
		}
	}
	
	/// <summary>
	/// `HOTween.From` starts the object 60 units above where it was placed and bounces it down over
	/// 0.5 s, while the alpha fades in from 0 to 0.8 after the same random delay. A gem passes
	/// itself to `CollectGem`. Gold and drops use callbacks with no arguments that handle their
	/// whole list.
	/// </summary>
	void  SetGemGoldDrops (GameObject go, ItemType itemType)
	{
		MovieClip mc = go.GetComponent<UniswfMovieClip>().movieClip;
		mc.alpha = 0;
		float delay = Random.Range (0, 0.5f);
		if (itemType == ItemType.GEM) {
			HOTween.From (go.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y + COMBO_REGION_MIN, go.transform.localPosition.z)).Ease (EaseType.EaseOutBounce).Delay (delay).OnComplete (new TweenDelegate.TweenCallbackWParms (CollectGem), go));
		} else if (itemType == ItemType.GOLD) {
			HOTween.From (go.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y + COMBO_REGION_MIN, go.transform.localPosition.z)).Ease (EaseType.EaseOutBounce).Delay (delay).OnComplete (new TweenDelegate.TweenCallback (CollectGold)));
		} else {
			HOTween.From (go.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y + COMBO_REGION_MIN, go.transform.localPosition.z)).Ease (EaseType.EaseOutBounce).Delay (delay).OnComplete (new TweenDelegate.TweenCallback (CollectDrops)));
		}
		
		HOTween.To (mc, 0.5f, new TweenParms ().Prop ("alpha", 0.8f).Delay (delay));
	}
	
	/// <summary>
	/// This creates `drop.amount` drop objects, so an amount of 0 or less creates none.
	/// </summary>
	public void  CreateDrops (BattlePlayer dropper, BattleQuestBattleMonsterDrop drop)
	{
		for (int i = 0; i < drop.amount; i++) {
			GameObject battleDrops = InstantiateUtil.InstantiateObject ("BattleDrops", "prefab/uniswf", 
				new Vector3 (dropper.transform.localPosition.x + Random.Range (-RANGE, RANGE),
			             dropper.transform.localPosition.y + Random.Range (0, 12),
			             dropper.transform.localPosition.z + Random.Range (-1999f, 1999f)), 
				new Vector3 (scale, scale, 1),GameObject.Find ("Battle/Effect").transform,true);

			BattleDrop battleDrop = battleDrops.AddComponent<BattleDrop> ();
			if (i == 0) {
				// Only the first object of a call is marked, so the rarity effect plays once per
				// drop entry.
				battleDrop.isFirst = true;
			}
			battleDrop.battleQuestBattleMonsterDrop = drop;
			
			battleDrops.layer = 9;
			UniswfMovieClip itemMc=battleDrops.AddComponent<UniswfMovieClip>();
			itemMc.Create("BattleUI.swf:item", true, false, false, true);
			battleDropsList.Add (battleDrops);

			SetGemGoldDrops (battleDrops, ItemType.DROPS);
		}
	}
	
	public void CreateForCombo(BattlePlayer absorber, int comboValue)
	{
		// The number of gems comes from the combo value through `SkillPointManager`.
		int comb = Game.Manager.SkillPointManager.getInstance ().getComboPoint(comboValue);
		for (int i = 0; i < comb; i++) {
			
			GameObject batlleOrderBallPanel = GameObject.Find ("battleOrderBallPanel");
			Vector3 orignalPosition = new Vector3(-268f, 65f, 0);
			// The camera-relative spawn position is overwritten just below by `orignalPosition` in
			// the panel's local space.
			GameObject battleGemGold=InstantiateUtil.InstantiateObject("BattleGemGold", "prefab/uniswf",
				new Vector3 (Camera.main.transform.localPosition.x - 270f + Random.Range(-RANGE, RANGE), 
				             Camera.main.transform.localPosition.y + Random.Range(0, 12) + 120f,
				             Camera.main.transform.localPosition.z + Random.Range(-1999f, 1999f)),
				new Vector3(scale, scale, 1),
			batlleOrderBallPanel.transform,true);
			BattleGemGold battleGD = battleGemGold.AddComponent<BattleGemGold>();
				battleGD.battlePlayer=absorber;
			battleGemGold.layer = 11;
			UniswfMovieClip gemMc=battleGemGold.AddComponent<UniswfMovieClip>();
			gemMc.Create("BattleUI.swf:ssBall", true, false, false, true);
			MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
			mc.alpha = 0;
			battleGemGold.transform.localPosition = orignalPosition;
			float px = GetRandom();
			float py = GetRandom();

			// Each gem bursts out over 0.1 s to a random offset, then `CollectForCombo` brings it
			// back with the start point.
			HOTween.To (battleGemGold.transform, 0.1f, new TweenParms ().Prop ("localPosition", new Vector3 (orignalPosition.x + px, orignalPosition.y + py, orignalPosition.z)).Ease (EaseType.Linear).OnComplete(new TweenDelegate.TweenCallbackWParms(CollectForCombo), battleGemGold, orignalPosition));
			HOTween.To (mc, 0.1f, new TweenParms ().Prop ("alpha", 0.8f));
		}
	}
	
	/// <summary>
	/// This draws again until the value is accepted. About 60% of draws are rejected. For example,
	/// 30 or -40 are redrawn, while -75, 0 and 80 are kept.
	/// </summary>
	private float GetRandom()
	{
		float p = Random.Range(-COMBO_REGION_MAX, COMBO_REGION_MAX);
		if (p < COMBO_REGION_MIN && p > 0) {
			return GetRandom();
		}
		if (p > -CENTER && p < 0) {
			return GetRandom();
		}

		return p;
	}
	
	void  CollectGem (TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		
		
		// The owner comes from the `BattleGemGold` component that `Create` attached.
		BattlePlayer battlePlayer=battleGemGold.GetComponent<BattleGemGold>().battlePlayer;
		FlyToBattlePlayer (battlePlayer, battleGemGold);
	}
	
	void  CollectGold ()
	{
		var headerX=-160f;
		var headerY=650f;
		// Every listed coin is sent from the first callback to fire. The list is then cleared, so
		// later coins' callbacks find it empty.
		for (int i = 0; i < battleGoldList.Count; i++) {
			FlyToBattleHeader (battleGoldList [i], headerX, headerY,ItemType.GOLD);
		}
		battleGoldList.Clear ();
	}
	
	void  CollectDrops ()
	{
		var headerX=-160f;
		var headerY=650f;
		// This works the same way as `CollectGold`, for the drop list.
		for (int i = 0; i < battleDropsList.Count; i++) {
			FlyToBattleHeader (battleDropsList [i], headerX, headerY,ItemType.DROPS);
		}
		battleDropsList.Clear ();
	}
	
	public void CollectForCombo(TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		Vector3 orignalPosition = (Vector3)(e.parms[1]);
		// After waiting 0.4 to 0.5 s, the gem snaps to within 10 units of the start point and then
		// gathers.
		HOTween.To (battleGemGold.transform, 0.05f, new TweenParms ().Prop ("localPosition", new Vector3 (orignalPosition.x + Random.Range(-10f, 10f), orignalPosition.y + Random.Range(-10f, 10f), orignalPosition.z)).Ease (EaseType.Linear).OnComplete(new TweenDelegate.TweenCallbackWParms(GatherForCombo), battleGemGold).Delay(Random.Range(0.4f, 0.5f)));
	}
	
	private void GatherForCombo(TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
		// The skill point is added at once, not when this 0.05 s fade ends. The gem is destroyed
		// when the fade completes.
		HOTween.To (mc, 0.05f, new TweenParms ().Prop ("alpha", 0).OnComplete(new TweenDelegate.TweenCallbackWParms(SendCompleteHandler), battleGemGold));
		UpdateSwordSkillPanel(battleGemGold.GetComponent<BattleGemGold>().battlePlayer);
	}
	
	void  FlyToBattleHeader (GameObject battleGemGold, float positionX, float positionY,ItemType itemType)
	{
		// The same random duration is used for both legs of the flight.
		float timeForMoveToHeader = Random.Range (0.15f, 0.25f);
		// The first leg, after a 1 to 2 s delay, goes to a midpoint. With -160 and 650, that is
		// camera x minus 80 plus or minus 50, and camera y plus 487.5 plus 12 to 24.
		HOTween.To (battleGemGold.transform, timeForMoveToHeader, new TweenParms ()
			        .Prop ("localPosition", new Vector3 (Camera.main.transform.localPosition.x + positionX / 2 + Random.Range (-RANGE, RANGE), 
			              	Camera.main.transform.localPosition.y + positionY / 2 + positionY / 4 + Random.Range (12, 25),
			                Camera.main.transform.localPosition.z + Random.Range (-1999f, 1999f)))
			        .Prop ("localScale", new Vector3 (scale, scale, 1))
			        .OnComplete (new TweenDelegate.TweenCallbackWParms (MoveToBattleHeaderHandler), battleGemGold, timeForMoveToHeader, positionX, positionY,itemType).Ease (EaseType.Linear).Delay (Random.Range (1f, 2f)));
	}
	
	private void MoveToBattleHeaderHandler(TweenEvent e)
	{
	    GameObject battleGemGold = (e.parms [0] as GameObject);
		float timeForMoveToHeader = (float)(e.parms [1]);
		float positionX = (float)(e.parms[2]);
		float positionY = (float)(e.parms[3]);
		ItemType itemType = (ItemType)((int)(e.parms[4]));
		// The second leg ends at camera x plus `positionX`, but at an absolute y of `positionY`
		// and a z of 0.
		HOTween.To (battleGemGold.transform, timeForMoveToHeader, new TweenParms ().Prop ("localPosition", new Vector3 (Camera.main.transform.localPosition.x + positionX, positionY, 0)).Prop ("localScale", new Vector3 (scale, scale, 1)).OnComplete (new TweenDelegate.TweenCallbackWParms (HideForHeaderHandler), battleGemGold,itemType).Ease (EaseType.Linear));
		
		MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
		// The alpha is reset to 0 and faded up to 0.5 over the flight.
		mc.alpha = 0;
		HOTween.To (mc, timeForMoveToHeader, new TweenParms ().Prop ("alpha", 0.5f));
		if(itemType==ItemType.DROPS){
			BattleDrop battleDrop=battleGemGold.GetComponent<BattleDrop>();
			if(battleDrop.isFirst){
				BattleQuestBattleMonsterDrop drop=battleDrop.battleQuestBattleMonsterDrop;
				// Only the first drop of an entry with rarity 3 or higher gets an effect. Rarity
				// 3, 4 and 5 or above each play their own sound and clip.
				if(drop.rarity_num>=3){
					GameObject effect = InstantiateUtil.InstantiateObject ("Rare_Get", "prefab/uniswf", new Vector3 (-90f,520f,0f),new Vector3(1f,1f,1f),GameObject.Find ("Battle/Effect").transform,false);
					effect.layer=11;
					UniswfMovieClip mc2=effect.AddComponent<UniswfMovieClip>();
					if(drop.rarity_num==3){
						new CriAtomSourceCreator().CreateSE("SE_010051");
						mc2.Create("BattleUI.swf:rare_get", true, true, false, true);
					}else if(drop.rarity_num==4){
						new CriAtomSourceCreator().CreateSE("SE_010052");
						mc2.Create("BattleUI.swf:gekirare_get", true, true, false, true);
					}else if(drop.rarity_num>=5){
						new CriAtomSourceCreator().CreateSE("SE_010053");
						mc2.Create("BattleUI.swf:chourare_get", true, true, false, true);
					}
				}
			}
		}
	}
	
	
	
	private void FlyToBattlePlayer(BattlePlayer battlePlayer, GameObject battleGemGold)
	{
		float timeForMoveToHeader = Random.Range(0.15f, 0.25f);
		int randomX = Random.Range(-20, 20);
	
		float randomY = 0f;
				
		// The first leg goes halfway between the player's `originalPosition` and the gem, with the
		// value in `randomX` (-20 to 19) added to y. It uses the player's current z.
		HOTween.To (battleGemGold.transform, timeForMoveToHeader, new TweenParms ().Prop ("localPosition", new Vector3 (battlePlayer.originalPosition.x + (battleGemGold.transform.localPosition.x - battlePlayer.originalPosition.x) / 2 , 
	              battlePlayer.originalPosition.y + (battleGemGold.transform.localPosition.y - battlePlayer.originalPosition.y) / 2 + randomX, 
	              battlePlayer.transform.localPosition.z)).Prop ("localScale", new Vector3 (scale, scale, 1)).OnComplete (new TweenDelegate.TweenCallbackWParms (MoveToBattlePlayerHandler), battleGemGold, timeForMoveToHeader, battlePlayer).Ease (EaseType.Linear).Delay (Random.Range (1f, 2f)));
	}
	
	private void  MoveToBattlePlayerHandler (TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		float timeForMoveToHeader = (float)(e.parms [1]);
		BattlePlayer battlePlayer = (e.parms [2] as BattlePlayer);
		// The second leg ends 60 units above the player's current position.
		HOTween.To (battleGemGold.transform, timeForMoveToHeader, new TweenParms ().Prop ("localPosition", new Vector3 (battlePlayer.transform.localPosition.x, battlePlayer.transform.localPosition.y + CENTER, battlePlayer.transform.localPosition.z)).Prop ("localScale", new Vector3 (scale, scale, 1)).OnComplete (new TweenDelegate.TweenCallbackWParms (HideHandler), battleGemGold, battlePlayer).Ease (EaseType.Linear));
		MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
		mc.alpha = 0;
		HOTween.To (mc, timeForMoveToHeader, new TweenParms ().Prop ("alpha", 0.5f));
	}
	
	void  HideHandler (TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		BattlePlayer battlePlayer = (e.parms [1] as BattlePlayer);
		MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
		// The alpha is set to 0 and then tweened to 0, so the gem vanishes at once and is
		// destroyed after 0.5 s.
		mc.alpha = 0;
		HOTween.To (mc, 0.5f, new TweenParms ().Prop ("alpha", 0).OnComplete(new TweenDelegate.TweenCallbackWParms(SendCompleteHandler), battleGemGold));

		UpdateSwordSkillPanel (battlePlayer);
	}
	
	private void UpdateSwordSkillPanel(BattlePlayer battlePlayer)
	{
		// A silenced player gains no point and gets no panel light.
		if (!battlePlayer.CheckIfSilence()) {
			battlePlayer.battlePanelController.ShowBattlePanelLight(battlePlayer);
			// The point goes up by one and is clamped to the skill point maximum. For example,
			// with a maximum of 5 and a point of 5, the point stays 5 and the percent becomes 1.0.
			battlePlayer.battlePropertyObject.swordSkillPoint += 1;
			if (battlePlayer.battlePropertyObject.swordSkillPoint > Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max) {
				battlePlayer.battlePropertyObject.swordSkillPoint = Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			}
			// Casting to double keeps this a fraction rather than an integer quotient.
			battlePlayer.battlePropertyObject.swordSkillPointPercent = (double)battlePlayer.battlePropertyObject.swordSkillPoint / Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			
			((BattleFriend)battlePlayer).UpdateSingleSwordSkillBar(battlePlayer);
		}
	}
		
	void  HideForHeaderHandler (TweenEvent e)
	{
		GameObject battleGemGold = (e.parms [0] as GameObject);
		ItemType itemType=(ItemType)(int)(e.parms[1]);
		MovieClip mc = battleGemGold.GetComponent<UniswfMovieClip>().movieClip;
		mc.alpha = 0;
		HOTween.To (mc, 0.5f, new TweenParms ().Prop ("alpha", 0).OnComplete(new TweenDelegate.TweenCallbackWParms(SendCompleteHandler), battleGemGold));
		if(itemType==ItemType.DROPS){
			// Each drop object adds one to the drop count as it vanishes.
			GameObject.Find("Battle").GetComponent<BattleUIManager>().SetBattleDropItemCount(1);
		}
	}
	
	private void SendCompleteHandler(TweenEvent e)
	{
		// This destroys the whole GameObject, which ends the tween chain.
		Destroy ((e.parms[0] as GameObject));
	}
}
