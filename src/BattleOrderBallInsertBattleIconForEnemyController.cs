/*
 * Inserts battle icons into a list of balls one at a time. Each ball's completion event advances
 * currentIndex and starts the next insert, and after the last ball it raises
 * sendInsertBattleOrderIconForEnemyComplete. With an empty list, completion is raised at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleOrderBallInsertBattleIconForEnemyController : MonoBehaviour {
	public delegate void VoidDelegate(BattleOrderBallInsertBattleIconForEnemyController battleOrderBallInsertBattleIconForEnemyController);
	public event VoidDelegate sendInsertBattleOrderIconForEnemyComplete;
	
	private int currentIndex;
	private int totalIndex;
	
	private List<BattleOrderBall> battleOrderBallList;
	
	public void InsertBattleOrderIconForEnemy(List<BattleOrderBall> list) {
		battleOrderBallList = list;
		totalIndex = battleOrderBallList.Count;
		Insert();
	}
	
	private void Insert() {
		if (currentIndex < totalIndex) {
			BattleOrderBall battleOrderBall = battleOrderBallList[currentIndex];
			battleOrderBallList[currentIndex].sendInsertBattleOrderIconComplete += InsertBattleOrderIconForEnemyCompleteHandler;
			battleOrderBall.CreateBattleIconAndInsert();
		} else {
			this.sendInsertBattleOrderIconForEnemyComplete(this);
		}
	}
	
	private void InsertBattleOrderIconForEnemyCompleteHandler(BattleOrderBall battleOrderBall) {
		// Unsubscribing first stops a later insert on this ball from advancing the index again.
		battleOrderBall.sendInsertBattleOrderIconComplete -= InsertBattleOrderIconForEnemyCompleteHandler;
		currentIndex ++;
		Insert();
	}
}
