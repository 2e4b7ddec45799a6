/*
 * Keeps two battle gauges for each friendly player: a sword-skill pool capped by a single global
 * maximum, and a unit-skill pool split into tiers whose thresholds are running sums of per-level
 * maxima from the battle response's param tables. Callers reach it through the lazily created
 * shared instance. upDateSkillMaxPoint has to run before getPercentList, because it builds the
 * tier thresholds that getPercentList divides by. The add methods write into each player's
 * battlePropertyObject, clamp to a cap, recompute percentages and redraw the BattleFriend's bar.
 * The use checks rebuild a reversed cumulative list on each call, so the highest affordable tier
 * is found first, and leave their choice in the public check-object fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Util;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;
using System.Collections;

namespace Game.Manager{
 public class SkillPointManager{
	 /// <summary>
	 /// Created on the first getInstance call and reused from then on.
	 /// </summary>
	 static SkillPointManager _instance = null;
	/// <summary>
	/// Running sum of every level maximum; after upDateSkillMaxPoint it holds the grand total.
	/// </summary>
	int unitSkillTotelPoint ;
	/// <summary>
	/// Cumulative tier thresholds, one per slot, filled by upDateSkillMaxPoint and read by
	/// getPercentList.
	/// </summary>
	int []unitSkillPointList;
	/// <summary>
	/// Replaced on every UseUnitSkill call with the chosen unit skill, its behaviour type name and
	/// its point cost.
	/// </summary>
	public BattleCheckUseSkillObject battleCheckUseSkill = null;
	/// <summary>
	/// Set by UseSwordSkill to describe the sword-skill action.
	/// </summary>
	public BattleCheckUseSkillObject swordSkillCheckUseReBack = null;
	public delegate void SwordSkillPointChangeDeleage (double percent);
	public 	event SwordSkillPointChangeDeleage swordSkillPointChange ;
	public void upDateSkillMaxPoint(){
		// The array has exactly three slots, so the level-max table must enumerate at most three
		// entries or the index runs past the end. Each slot stores the total so far: maxima 100,
		// 150 and 200 give thresholds 100, 250 and 450, in the table's enumeration order.
		unitSkillPointList  =new int[3];
		unitSkillTotelPoint = 0;
		int id=0;
		foreach(DictionaryEntry dict in GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb){
			MBattleUnitSkillPointLevelMax 	SkillMax =  dict.Value as MBattleUnitSkillPointLevelMax;
			unitSkillTotelPoint += SkillMax.unit_skill_point_max;
			unitSkillPointList[id] = unitSkillTotelPoint;
			id ++;
		}
	}


	/// <summary>
	/// Creates the instance on first use and returns the same object afterwards.
	/// </summary>
	public static SkillPointManager  getInstance(){
		if( _instance == null ){
			_instance = new SkillPointManager()  ;
		}
		return _instance;
	}
	
	/// <summary>
	/// Returns true only for a non-null player that has a sword skill and whose swordSkillPoint has
	/// reached skill_point_max; every other case returns false.
	/// </summary>
	public bool isCanUseSwordSkill(BattlePlayer battlePlayer){
		if (battlePlayer != null) {
			if(battlePlayer.battlePropertyObject.battleSwordSkill == null){
				return false;
			}
			if (battlePlayer.battlePropertyObject.swordSkillPoint
			    >=GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max) {
				return true;	
			}
		}
		return false;
	}
	/// <summary>
	/// Only records the action in swordSkillCheckUseReBack and spends no points; CleanSwordPoint
	/// zeroes the gauge. The local variable hides the battleCheckUseSkill field, so that field
	/// stays unchanged. A null player leaves the previous value in place.
	/// </summary>
	public void UseSwordSkill(BattlePlayer battlePlayer){
		if (battlePlayer != null) {
			BattleCheckUseSkillObject battleCheckUseSkill= new BattleCheckUseSkillObject();
			battleCheckUseSkill.typeName = "SwordSkillBattlePlayerActorBehavior";
			battleCheckUseSkill.additionalEfectIdList = battlePlayer.battlePropertyObject.battleSwordSkill.m_attatched_effect_detail_id;
			swordSkillCheckUseReBack = battleCheckUseSkill;	
			
		}	
	}
	
	/// <summary>
	/// Clears the raw points and the percentage together so they stay consistent; only a
	/// BattleFriend gets its bar redrawn.
	/// </summary>
	public void CleanSwordPoint(BattlePlayer battlePlayer){
		if (battlePlayer != null) {
			battlePlayer.battlePropertyObject.swordSkillPoint = 0;
			battlePlayer.battlePropertyObject.swordSkillPointPercent = 0;
			if(battlePlayer is BattleFriend){
				(battlePlayer as  BattleFriend).UpdateSwordSkillBar ();
			
			}
		}	
	}
	/// <summary>
	/// Spends unit-skill points. It builds the cumulative cost of each skill from its level's
	/// maximum, then reverses both lists in place so index 0 is the largest total. Points are
	/// subtracted only when subPoint exactly equals one of those totals, which is the usePoint that
	/// UseUnitSkill records.
	/// </summary>
	public void SubUnitPoint(BattlePlayer battlePlayer,int subPoint){
		List<BattleUnitSkill> playerSkillList = battlePlayer.battlePropertyObject.playerBattleUnitSkillList ;
		if ( playerSkillList != null) {
			int Point = 0;
			List<int> pointList = new List<int>();
			for(int i= 0; i < playerSkillList .Count;i++){
				MBattleUnitSkillPointLevelMax SkillMax =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[i].unit_skill_level] as MBattleUnitSkillPointLevelMax;
				Point += SkillMax.unit_skill_point_max  ;
				pointList.Add(Point);								
			}
			pointList.Reverse();
			playerSkillList.Reverse();
			for(int i= 0; i < pointList.Count ;i++){
				if(subPoint == pointList[i] ){
					battlePlayer.battlePropertyObject.unitSkillPoint -= pointList[i];
					battlePlayer.battlePropertyObject.unitSkillType.Reverse();
					battlePlayer.battlePropertyObject.unitSkillType.Reverse();
					// When points remain below a lower tier, they are rescaled. Take original
					// maxima 100 and 150, so the reversed totals are 250 and 100. With 300 points
					// and subPoint 100, i is 1 and 200 remain; 200 / 150 ≈ 1.333 is multiplied by
					// the max of the last reversed skill, 100, giving 133. When i is 0, the
					// remainder is left as is and the percent list is not recomputed here.
					if(battlePlayer.battlePropertyObject.unitSkillPoint > 0){
						if(i >= 1){
							MBattleUnitSkillPointLevelMax SkillMax =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[i-1].unit_skill_level] as MBattleUnitSkillPointLevelMax;
							double percent = (double)battlePlayer.battlePropertyObject.unitSkillPoint / (double)SkillMax.unit_skill_point_max;
							MBattleUnitSkillPointLevelMax playerB =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[playerSkillList.Count-1].unit_skill_level] as MBattleUnitSkillPointLevelMax;
							battlePlayer.battlePropertyObject.unitSkillPoint = (int)(percent * playerB.unit_skill_point_max);
							battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
						}
						break;
					}else{
						battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
						break;
					}
				}
			}
			// Puts the player's own list back in its original order, since the reversal changed it
			// in place.
			playerSkillList.Reverse();
			((battlePlayer as  BattleFriend)).UpdataUnitSkillBar();
		}
	}
	
	/// <summary>
	/// Returns true when unitSkillPoint reaches any cumulative total, which in practice means at
	/// least the smallest one. A null or empty skill list returns false. The list is reversed back
	/// before every return.
	/// </summary>
	public bool isCanUseUnitSkill(BattlePlayer battlePlayer){
		List<BattleUnitSkill> playerSkillList = battlePlayer.battlePropertyObject.playerBattleUnitSkillList ;
		if ( playerSkillList != null) {
			int Point = 0;
			List<int> pointList = new List<int>();
			for(int i= 0; i < playerSkillList .Count;i++){
					MBattleUnitSkillPointLevelMax SkillMax =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[i].unit_skill_level] as MBattleUnitSkillPointLevelMax;
					Point += SkillMax.unit_skill_point_max  ;
					pointList.Add(Point);								
			}
			pointList.Reverse();
			playerSkillList.Reverse();
			for(int i= 0; i < pointList.Count ;i++){
				if(battlePlayer.battlePropertyObject.unitSkillPoint >= pointList[i] ){
					playerSkillList.Reverse ();
					return true;	
				}
			}
			playerSkillList.Reverse();
		}
		return false;
	}
	/// <summary>
	/// Returns the skill of the highest tier whose cumulative total the current points reach, or
	/// null when no tier is reached or the list is null.
	/// </summary>
	public BattleUnitSkill GetCurrentUnitSkill(BattlePlayer battlePlayer){

		List<BattleUnitSkill> playerSkillList = battlePlayer.battlePropertyObject.playerBattleUnitSkillList ;
		if ( playerSkillList != null) {
			int Point = 0;
			List<int> pointList = new List<int>();
			//用kcm这个来标记，要从不同的等级开始判断
			List<int> kcmList = new List<int>();
			for(int i= 0; i < playerSkillList .Count;i++){
				MBattleUnitSkillPointLevelMax SkillMax =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[i].unit_skill_level] as MBattleUnitSkillPointLevelMax;
				Point += SkillMax.unit_skill_point_max  ;
				pointList.Add(Point);
				kcmList.Add(i);
			}
			pointList.Reverse();
			playerSkillList.Reverse();
			for(int i= 0; i < pointList.Count ;i++){
				if(battlePlayer.battlePropertyObject.unitSkillPoint >= pointList[i] ){
					// kcmList is never reversed, so kcmList[i] equals i and this picks the skill
					// at the same reversed index as the matched total. With totals 100 and 250 and
					// 260 points, i is 0 and the second original skill is returned.
					BattleUnitSkill battleunit = playerSkillList[kcmList[i]];
					playerSkillList.Reverse ();
					return battleunit;	
				}
			}
			playerSkillList.Reverse();
		}
		return null;
	}
	
	/// <summary>
	/// 刀#技
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	public void UseUnitSkill(BattlePlayer battlePlayer){
		bool isUse = false;
		// A new object is made on every call, so when no tier is affordable the field holds an
		// empty check with no player set.
		battleCheckUseSkill= new BattleCheckUseSkillObject();
		List<BattleUnitSkill> playerSkillList = battlePlayer.battlePropertyObject.playerBattleUnitSkillList ;
		if ( playerSkillList != null) {
				int Point = 0;
				List<int> pointList = new List<int>();
				for(int i= 0; i < playerSkillList .Count;i++){
					MBattleUnitSkillPointLevelMax SkillMax =  GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[playerSkillList[i].unit_skill_level] as MBattleUnitSkillPointLevelMax;
					Point += SkillMax.unit_skill_point_max  ;
					pointList.Add(Point);
					
				}
				pointList.Reverse();
				playerSkillList.Reverse();
				for(int i= 0; i < pointList.Count;i++){
					if(battlePlayer.battlePropertyObject.unitSkillPoint >= pointList[i] ){
						
						isUse = true;
						// unitSkillType is reversed so its index i lines up with the reversed
						// skill list, read, and then reversed back.
						battlePlayer.battlePropertyObject.unitSkillType.Reverse();
						battleCheckUseSkill.typeName = battlePlayer.battlePropertyObject.unitSkillType[i];
						battlePlayer.battlePropertyObject.unitSkillType.Reverse();
						battleCheckUseSkill.battleUnitSkill =playerSkillList[i];
						// The cumulative total is stored as the cost, which matches the
						// exact-equality check in SubUnitPoint.
						battleCheckUseSkill.usePoint = pointList[i];
						break;
					}
				}
			}
		if(isUse){
			// On this path the skill list is put back in order and the player is recorded on the
			// check object.
			playerSkillList.Reverse();
			battleCheckUseSkill.battlePlayer = battlePlayer;
		}
	}
	/// <summary>
	/// Sets every friend's unit-skill gauge to zero; with positive thresholds, getPercentList(0)
	/// yields all zeros.
	/// </summary>
	public void resetUnitSkillPoint (){
		foreach(BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList){
			battlePlayer.battlePropertyObject.unitSkillPoint = 0;
			battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
			((battlePlayer as  BattleFriend)).UpdataUnitSkillBar();
		}

	}
	
	/// <summary>
	/// Only friendly attackers gain points. The rolled value comes from Unity's integer
	/// Random.Range, whose upper bound is exclusive. It is then shared with the whole party, and
	/// the attacker alone gets a combo bonus clamped to skill_point_max.
	/// </summary>
	public void addSwordSkillPoint (BattlePlayer attack,BattleObject battleObject,bool isOverKill = false){
		if( attack.playerType == PlayerType.Friend) {
			BattleMBattleSkillPoint skillpoint = GlobalData.BattleData.battleResponsData.param.m_battleskillpoint_hb;
			int point = 0;
			if(isOverKill){
				point = Random.Range(skillpoint.over_kill_skill_point_min, skillpoint.over_kill_skill_point_max);
			}else{
				point = Random.Range(skillpoint.attack_skill_point_min, skillpoint.attack_skill_point_max);
			}
			// Integer division truncates, so a roll of 35 gives 5 and any roll below 6 gives 0.
			point /= 6;
			// With flag left false, this only records addSwordSkillPoint for each friend and does
			// not change swordSkillPoint.
			addPointToAllCharacter(point);
			if(!attack.CheckIfSilence()){
				// The combo bonus updates the raw points but not swordSkillPointPercent.
				if(battleObject.comboTime > 0){
					attack.battlePropertyObject.swordSkillPoint += getComboPoint(battleObject.comboTime);
					if(attack.battlePropertyObject.swordSkillPoint > GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
						attack.battlePropertyObject.swordSkillPoint = GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
				}
			}
		} else if( attack.playerType == PlayerType.Enemy) {
			
		}
	}
	
	public void addPointToAllCharacter(int addPoint,bool flag = false){
		// Does nothing when no GameObject named "Battle" exists.
		if (GameObject.Find("Battle") == null) {
			return;
		}
		foreach(BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList){
			if(!battlePlayer.CheckIfSilence()){
				if(battlePlayer.battlePropertyObject.battleSwordSkill != null){
					//Check  unit skillup skill effect
					SkillPointUpAdditionalEffect hb = battlePlayer.CheckIfSwordSkillUp();
					// When a skill-up effect is active, only the amount it computes is recorded,
					// and swordSkillPoint is not changed.
					if(hb != null){
						battlePlayer.battlePropertyObject.addSwordSkillPoint = hb.CalculatePoint(addPoint);

					}else{
						// When flag is false, the amount is only recorded; when flag is true, it
						// is added, clamped, turned into a percentage and shown on the bar.
						if(!flag){
							battlePlayer.battlePropertyObject.addSwordSkillPoint = addPoint;
						}else{
							battlePlayer.battlePropertyObject.swordSkillPoint += addPoint;
							battlePlayer.battlePropertyObject.addSwordSkillPoint = addPoint;
							if(battlePlayer.battlePropertyObject.swordSkillPoint > GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
								battlePlayer.battlePropertyObject.swordSkillPoint = GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
							// For example, 150 points against a maximum of 300 gives 0.5.
							battlePlayer.battlePropertyObject.swordSkillPointPercent = (double)battlePlayer.battlePropertyObject.swordSkillPoint / (double)GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
							(battlePlayer as BattleFriend).UpdateSwordSkillBar ();
						}
					}
					
				}
			}else{
				// Silenced friends record an increase of zero.
				battlePlayer.battlePropertyObject.addSwordSkillPoint = 0;
			}
		}
	}

	public void addSwordSkillPointRatioToBattlePlayer(BattlePlayer battlePlayer,double addPointRatio){
		if (GameObject.Find("Battle") == null) {
			return;
		}
		if(battlePlayer.battlePropertyObject.battleSwordSkill != null){
			// The increase is a share of the current points, truncated: ratio 0.2 with 250 points
			// adds 50 to reach 300, before clamping. A player with 0 points gains nothing.
			battlePlayer.battlePropertyObject.addSwordSkillPoint = (int)(addPointRatio * battlePlayer.battlePropertyObject.swordSkillPoint);
			battlePlayer.battlePropertyObject.swordSkillPoint += battlePlayer.battlePropertyObject.addSwordSkillPoint;
			if(battlePlayer.battlePropertyObject.swordSkillPoint > GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
				battlePlayer.battlePropertyObject.swordSkillPoint = GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			battlePlayer.battlePropertyObject.swordSkillPointPercent = (double)battlePlayer.battlePropertyObject.swordSkillPoint / (double)GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			
			(battlePlayer as BattleFriend).UpdateSwordSkillBar ();
		}
	}
	
	/// <summary>
	/// Adds points directly to every unsilenced friend that has a sword skill, without the "Battle"
	/// object check and without skill-up effects.
	/// </summary>
	public static void TutorialAddPointToAllCharacter(int addPoint){
		foreach(BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList){
			if(!battlePlayer.CheckIfSilence()){
				if(battlePlayer.battlePropertyObject.battleSwordSkill != null){
					battlePlayer.battlePropertyObject.swordSkillPoint += addPoint;
					if(battlePlayer.battlePropertyObject.swordSkillPoint > GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
						battlePlayer.battlePropertyObject.swordSkillPoint = GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
					battlePlayer.battlePropertyObject.swordSkillPointPercent = (double)battlePlayer.battlePropertyObject.swordSkillPoint / (double)GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
					(battlePlayer as BattleFriend).UpdateSwordSkillBar ();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the skill_point of the first combo band, in table enumeration order, whose inclusive
	/// min–max range contains combo, or 0 when no band matches.
	/// </summary>
	public int getComboPoint (int combo){
		foreach(DictionaryEntry dict in GlobalData.BattleData.battleResponsData.param.m_battlecombogetskillpoint_hb){
			BattleMComboGetSkillPoint comboPoint = dict.Value as BattleMComboGetSkillPoint;
			if(combo >= comboPoint.combo_range_min && combo <= comboPoint.combo_range_max){
				return comboPoint.skill_point;
			}
		}
		return 0;
	}
	
	public void addUnitSkillPointRatioToBattlePlayer (BattlePlayer battlePlayer,double addPointRatio){
		if (GameObject.Find("Battle") == null) {
			return;
		}
		if(battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null){
			// Multiplies the points by 1 + ratio and truncates: 200 points with ratio 0.25 become
			// 250. A negative ratio lowers the gauge, since nothing clamps it from below.
			battlePlayer.battlePropertyObject.unitSkillPoint = (int)((1.0 + addPointRatio)*battlePlayer.battlePropertyObject.unitSkillPoint);
			if(battlePlayer.battlePropertyObject.unitSkillPoint >  battlePlayer.battlePropertyObject.totalUnitSkillPoint){
				battlePlayer.battlePropertyObject.unitSkillPoint =  battlePlayer.battlePropertyObject.totalUnitSkillPoint;
			}
			battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
			(battlePlayer as BattleFriend).UpdataUnitSkillBar ();
		}
	}
	
	public void addUnitSkillPointToBattlePlayer (BattlePlayer battlePlayer,int  damage){
		if(!battlePlayer.CheckIfSilence())
		{
			if(battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null){
				if(damage == 0){
					return;
				}
				// Damage is measured as a share of total HP, and only a share above 1% counts. 150
				// damage against 5000 HP is 0.03, which adds 30 points; 40 damage is 0.008 and
				// adds nothing.
				double percent = (double)damage / battlePlayer.battlePropertyObject.totalOfHp;
				int  addPoint = 0;
				if(percent > 0.01){
					addPoint = (int)(percent* 1000);
					battlePlayer.battlePropertyObject.unitSkillPoint += addPoint;
					if(battlePlayer.battlePropertyObject.unitSkillPoint >  battlePlayer.battlePropertyObject.totalUnitSkillPoint){
						battlePlayer.battlePropertyObject.unitSkillPoint =  battlePlayer.battlePropertyObject.totalUnitSkillPoint;
					}
					battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
					(battlePlayer as BattleFriend).UpdataUnitSkillBar ();
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Adds a flat amount to every unsilenced friend that has unit skills, clamped to each one's
	/// totalUnitSkillPoint.
	/// </summary>
	public void addUnitSkillPoint (int addPoint){
		foreach(BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList){
			if(!battlePlayer.CheckIfSilence()){
				if(battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null){
					battlePlayer.battlePropertyObject.unitSkillPoint += addPoint;
					if(battlePlayer.battlePropertyObject.unitSkillPoint >  battlePlayer.battlePropertyObject.totalUnitSkillPoint){
						battlePlayer.battlePropertyObject.unitSkillPoint =  battlePlayer.battlePropertyObject.totalUnitSkillPoint;
					}
					battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint );
					(battlePlayer as BattleFriend).UpdataUnitSkillBar ();
				}
			}
		}
	}
	/// <summary>
	/// Builds one fill fraction per tier: 1 when the tier is reached, otherwise progress inside
	/// that tier's band, floored at 0. With thresholds 100, 250 and 450 and 180 points, the result
	/// is [1, 0.533, 0]. It throws if upDateSkillMaxPoint has not run, since the array is then
	/// null.
	/// </summary>
	public List<double> getPercentList(int currmentPoint){
		List<double> list = new List<double>();
		for(int i= 0 ;i < unitSkillPointList .Length ;i ++){
			if(currmentPoint >= unitSkillPointList[i]){
				list.Add(1);
			}else{
				if(i == 0){
					list.Add((double)currmentPoint / (double)unitSkillPointList[i]);
				}else{
					double currSkill = currmentPoint - unitSkillPointList[i-1];
					if(currSkill<0)
						currSkill = 0;
					list.Add((currSkill ) / ((double)unitSkillPointList[i] - (double)unitSkillPointList[i-1] ));
					
				}
			}
			
		}
		
		return list;
	}
	/// <summary>
	/// enemys the can use unit skill.
	/// </summary>
	/// <returns>The can use unit skill.</returns>
	/// <param name="battleplayer">Battleplayer.</param>
	public BattleCheckUseSkillObject enemyCanUseUnitSkill(BattlePlayer battleplayer){
		// Chooses an enemy's action. A positive GetCritValue(false) forces a normal attack.
		// Otherwise a roll against the perform rate decides between a unit skill and a normal
		// attack. The choice is stored on the player and also returned.
		BattleCheckUseSkillObject  battleCheckUseSkill =new BattleCheckUseSkillObject();
		if(battleplayer.GetCritValue(false)>0){
			battleCheckUseSkill.typeName = "NormalAttackBattlePlayerActorBehavior";
			battleCheckUseSkill.battleUnitSkill = null;
			battleCheckUseSkill.battleSwordSkill = null;
		}else{
			// The float range is cast down to an integer roll from 0 to 100.
			int rateSwordTmp = (int)UnityEngine.Random.Range(0.0f,100.0f);
			int rateSwordScale = 0;
			if (battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill !=null) {
				if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill
				   .unit_skill_action_num > 0)
				{
					// The special skill applies while its used count is below its action limit.
					// Once the limit is reached, the monster's regular skills and rate are used
					// instead. A limit of 0 or less skips the count check.
					if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_used_num
					   < battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_action_num)
					{
						// The rate is turned into a percentage: 0.3 becomes 30, so rolls 0 to 29
						// use the skill.
						rateSwordScale =(int)(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_perform_rate*100);
					if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill != null){
						battleCheckUseSkill.battleUnitSkill = battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill;
					}
					if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill != null){
						battleCheckUseSkill.battleSwordSkill = battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill;
					}
				}else
				{
					if(battleplayer.battlePropertyObject.monsterBattleUnitSkill != null){
							rateSwordScale = (int)(battleplayer.battlePropertyObject.monsterUnitSkillPerformRate*100);
							battleCheckUseSkill.battleUnitSkill = battleplayer.battlePropertyObject.monsterBattleUnitSkill;
						}
						if(battleplayer.battlePropertyObject.monsterBattleSwordSkill != null){
							rateSwordScale = (int)(battleplayer.battlePropertyObject.monsterUnitSkillPerformRate*100);
							battleCheckUseSkill.battleSwordSkill = battleplayer.battlePropertyObject.monsterBattleSwordSkill;
						}
					}
				}else
				{
					rateSwordScale =(int)(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_perform_rate*100);
					if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill != null){
						battleCheckUseSkill.battleUnitSkill = battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill;
					}
					if(battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill != null){
						battleCheckUseSkill.battleSwordSkill = battleplayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill;
					}
				}
			}else
			{
				if(battleplayer.battlePropertyObject.monsterBattleUnitSkill != null){
					rateSwordScale = (int)(battleplayer.battlePropertyObject.monsterUnitSkillPerformRate*100);
					battleCheckUseSkill.battleUnitSkill = battleplayer.battlePropertyObject.monsterBattleUnitSkill;
				}
				if(battleplayer.battlePropertyObject.monsterBattleSwordSkill != null){
					rateSwordScale = (int)(battleplayer.battlePropertyObject.monsterUnitSkillPerformRate*100);
					battleCheckUseSkill.battleSwordSkill = battleplayer.battlePropertyObject.monsterBattleSwordSkill;
				}
			}
			// A silenced enemy always falls back to a normal attack, even when the roll would have
			// chosen the skill.
			if(rateSwordTmp < rateSwordScale && !battleplayer.CheckIfSilence()){
			
				string class_type = (battleplayer as  BattleEnemy).GetUnitSkillName();
				
				battleCheckUseSkill.typeName = class_type;
				
			}else{
				battleCheckUseSkill.typeName = "NormalAttackBattlePlayerActorBehavior";
				battleCheckUseSkill.battleUnitSkill = null;
				battleCheckUseSkill.battleSwordSkill = null;
			}
		}
		battleCheckUseSkill.battlePlayer = battleplayer;
		battleplayer.battleCheckUseSkillObject = battleCheckUseSkill;
		return battleCheckUseSkill;
	}

}

/// <summary>
/// Orders unit skills by ascending unit_skill_level, with null placed before any skill. Equal
/// levels return -1 instead of 0.
/// </summary>
public class untiSikllCamparer : IComparer<BattleUnitSkill>
{
	public int Compare(BattleUnitSkill target1 , BattleUnitSkill target2)
	{
		if(target1 == null && target2 == null)
			return 0;
		if(target1 != null && target2 == null)
			return 1;
		if(target1 == null && target2 != null)
			return -1;
		
		int intCompare;
		if(target1.unit_skill_level > target2.unit_skill_level)
			intCompare = 1;
		else
			intCompare = -1;
		
		return intCompare;
	}
}
}
