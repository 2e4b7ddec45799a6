/*
 * Sets up and drives a battle's round flow. PrepareBattle builds the turn order, then the referee,
 * then the fighting component, which is handed the referee, so the referee must exist first.
 * StartBattle starts the first round. Reborn revives through a BattleRebornController and restarts
 * the round when it completes. The referee's end-of-fight result is passed on through
 * sendBattleFightingEnd.
 */
using UnityEngine;

public class BattleController : MonoBehaviour {
	
	public delegate void SendBattleFightingEnd(int result);
	public event SendBattleFightingEnd sendBattleFightingEnd;

	private BattleFighting battleFighting;

	private BattleOrder battleOrder;

	private BattleFightingReferee battleFightingReferee;

	private BattleRebornController battleRebornController;

    public void PrepareBattle() {
		CreateBattleOrder();
		CreateBattleFightingReferee();
		CreateBattleFighting();
    }

    public void StartBattle(){
		if(battleFighting != null){
			battleFighting.StartBattleRound();
        }
	}

	public void reStartRound()
    {
        battleFighting.isEndFightDone = false;
		battleFighting.RestartBattleRound(true);
	}

	public void Reborn(){
        // The current turn-order ball is cleared before the revive begins.
        GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().currentBattleOrderBall = null;
		battleRebornController = new BattleRebornController();
		battleRebornController.Init();
		battleRebornController.rebornComplete += RebornCompleteHandler;
		battleRebornController.Reborn();
	}

	void RebornCompleteHandler(){
		// The handler unsubscribes itself, so each Reborn call restarts the round once.
		battleRebornController.rebornComplete -= RebornCompleteHandler;
		reStartRound();
	}

	void CreateBattleFighting(){
		battleFighting = gameObject.AddComponent<BattleFighting>();
		battleFighting.battleFightingReferee = battleFightingReferee;
	}

	void CreateBattleOrder(){
		battleOrder = new BattleOrder();
		battleOrder.CreateBattleOrderList();
	}

	void CreateBattleFightingReferee(){
		battleFightingReferee = gameObject.AddComponent<BattleFightingReferee>();
		battleFightingReferee.sendBattleFightingEnd += BattleFightingEndHandler;
		battleFightingReferee.Init();
	}

	void BattleFightingEndHandler(int result){
		sendBattleFightingEnd(result);
	}

	public void DestroyBattleController(){
		// Needs PrepareBattle to have run. The fighting is closed and the referee unsubscribed
		// before both components are destroyed and all references dropped.
		battleFighting.CloseBattleFighting();
		battleFightingReferee.sendBattleFightingEnd -= BattleFightingEndHandler;
		Destroy(battleFighting);
		Destroy(battleFightingReferee);
		battleOrder = null;
		battleFighting = null;
		battleFightingReferee = null;
		battleRebornController = null;
	}

	public void ResetBattle(){
		battleFighting.ResetBattleRound();
	}
}
