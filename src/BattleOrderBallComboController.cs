/*
 * Works out where the balls after the current one should move and marks neighbours whose elemental
 * IDs form a combo, then asks the manager to move them. Each ball's target x is built from the
 * previous ball's target x, so the chain has to be computed in list order. All state lives on
 * battleOrderBallManager and the balls themselves.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.Scene.Common;
using Holoville.HOTween;

/**
 *	This class is the conbo controller for move battleorderball by tree.
 */
public class BattleOrderBallComboController {
	/// <summary>
	/// Must be assigned before use; the list, the current ball and the movement all come from it.
	/// </summary>
	public BattleOrderBallManager battleOrderBallManager;
			
	public BattleOrderBallComboController() {
	}
	
	/// <summary>
	/// The ball argument is ignored, and the whole chain is recomputed.
	/// </summary>
	public void InsertBattleOrderIconCompleteHandler(BattleOrderBall battleOrderBall) {
		MoveBattleOrderBallForCombo();
	}	
	
	/**
	 *	局部式更新。
	 *	设置下一个BattleOrderBall的moveToPosition，由battleOrderBallManager来移动BattleOrderBall。
	 */
	public void MoveBattleOrderBallForCombo() {
		List<BattleOrderBall> list = battleOrderBallManager.GetBattleOrderBallList();
		
		// 选择当前BattleOrderBall。
		if (battleOrderBallManager.currentBattleOrderBall == null) {
			MyDebug.Log("MoveBattleOrderBallForCombo   >>   battleOrderBallManager.GetFirstBattleOrderBall");
			battleOrderBallManager.currentBattleOrderBall = battleOrderBallManager.GetFirstBattleOrderBall();
			MyDebug.Log("MoveBattleOrderBallForCombo    >>    battleOrderBallManager.currentBattleOrderBall    ===   " + battleOrderBallManager.currentBattleOrderBall);
		}
		
		// 从当前BattleOrderBall开始更新下一个Ball。
		for (int i = battleOrderBallManager.currentBattleOrderBall.index + 1; i < list.Count; i++) {
			SetBattleOrderBallComboMovePosition(list[i - 1], list[i]);
		}
		
		battleOrderBallManager.MovebattleOrderBallForCombo();
	}
	
	/**
	 *	设置BattleOrderBall的MoveToPosition。
	 */
	public void SetBattleOrderBallComboMovePosition(BattleOrderBall lastBall, BattleOrderBall currentBall) {
		if (lastBall == null) {
			return;
		}
		// Only the current ball is anchored: at -270,65 keeping its z when it has a player,
		// otherwise at -208,20,0.
		if (lastBall == battleOrderBallManager.currentBattleOrderBall) {
			if (lastBall.battlePlayer != null) {
				lastBall.moveToPosition = new Vector3(-270, 65, lastBall.transform.localPosition.z);
			} else {
				lastBall.moveToPosition = new Vector3(-208, 20, 0);
			}
		}
		
		if (currentBall == null) {
			return;
		}
		
		// 设置BallPosition。
		if (lastBall.battlePlayer != null && currentBall.battlePlayer != null) {
			if (CheckIfCombo(lastBall.battlePlayer.battlePropertyObject.elementalID, currentBall.battlePlayer.battlePropertyObject.elementalID)) {
				currentBall.moveToPosition = new Vector3(lastBall.moveToPosition.x + 38.666668f, 20, 0);
				lastBall.IsCombo = true;
				currentBall.IsCombo = true;
			} else {
				currentBall.moveToPosition = new Vector3(lastBall.moveToPosition.x + BattleConstant.BALL_MOVE_DELTA, 20, 0);
			}
		} else {
			currentBall.moveToPosition = new Vector3(lastBall.moveToPosition.x + BattleConstant.BALL_MOVE_DELTA, 20, currentBall.transform.localPosition.z);
		}
		
		// Clamps x so it never falls below BALL_LAST_POSITION.
		if (currentBall.moveToPosition.x < BattleConstant.BALL_LAST_POSITION) {
			currentBall.moveToPosition = new Vector3(BattleConstant.BALL_LAST_POSITION, currentBall.moveToPosition.y, currentBall.moveToPosition.z);
		}
	} 
	
	private void CreateCombo(BattlePlayer battlePlayer) {
		int comboCount = 0;
		if (battlePlayer.actorBehavior != null && battlePlayer.actorBehavior.receiver.Count > 0) {
			// The battle object is computed against the first receiver as a normal attack.
			BattleObject battleObject = BattlePlayerGetBattleObjectCalculator.GetBattleObject(battlePlayer, battlePlayer.actorBehavior.receiver[0], false, AttackType.NormalAttack, 0);
			comboCount = battleObject.comboTime;
			CreateComboTime(battlePlayer, battleObject);
		}
	}
	
	/// <summary>
	/// Creates the combo time.   大中小连击的声音   ．
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	private void CreateComboTime(BattlePlayer battlePlayer, BattleObject battleObject) {
		int time = battleObject.comboTime;
		// A comboTime of zero or less, exactly one, or more picks one of three sound effects.
		if (time <= 0) {
			new CriAtomSourceCreator().CreateSE("SE_011016");
		} else if (time == 1) {
			new CriAtomSourceCreator().CreateSE("SE_011017");
		} else {
			new CriAtomSourceCreator().CreateSE("SE_011018");
		}
	}
	
	private bool CheckIfCombo(int lastAttributeID, int currentAttributeID) {
		// Returns exactly what ComboValueOfIds says for the ordered pair.
		if (!Game.GlobalData.BattleParamData.ComboValueOfIds(lastAttributeID, currentAttributeID)) {
			return false;
		}
		return true;
	}
}
