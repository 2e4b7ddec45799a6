/*
 * Decides whether the battle goes on, is won or is lost, and enforces the turn limit.
 * `currentOfRound` is static and starts at 1, so it outlasts any one referee, and `Init` does not
 * reset it. `Init` reads the limit into `totalOfRound` from the global battle parameters. Results
 * reach listeners through `sendBattleFightingEnd`, with 0 for failed and 1 for won.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse;
using Game.Network;
using Game.Manager;
using Game.Api;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Battle;

public class BattleFightingReferee : MonoBehaviour
{
	public static int currentOfRound = 1;
	public static int totalOfRound;
	
	public delegate void SendBattleFightingEnd (int result);
	public event SendBattleFightingEnd sendBattleFightingEnd;
	
	private BattleDataManager battleDataManager;
	
	public void  Init ()
	{		
		battleDataManager = BattleDataManager.GetInstance ();
		totalOfRound = Game.GlobalData.BattleParamData.GlobalBattleParamData ().m_battleloseturnlimit.turn_limit;
		BattleLogUtil.AddLog (0, true, string.Format (Game.Language.LanguageJP.DLOG_CurrentTurn, currentOfRound));
	}
	//0:Failed 1:Won 2:Continue
	private int  GetResult ()
	{
		// While a rebirth is in progress, the result is always 2 (continue). Friends are checked
		// first, so when both sides are empty the result is 0.
		if (!BattleRebornController.isReborning) {
			if (battleDataManager.FriendsList.Count <= 0) {
				return 0;
			} else if (battleDataManager.EnemiesList.Count <= 0) {
				return 1;
			}
		}
		return 2;
	}
	
	public bool  CheckResultForContinueFighting ()
	{
		int result = GetResult ();
		if (result == 2) {
			return true;
		}
		return false;
	}

	public void  EndFighting ()
	{
		MyDebug.Log ("=====EndFighting=======");
		// This raises the event with the live result, which can be 2 if the battle has not been
		// decided.
		sendBattleFightingEnd (GetResult ());
	}
		
	public bool  CheckCurrentOfRoundForContinueFighting ()
	{
		// With a limit of 20, the check at round 19 moves the count to 20 and the battle goes on.
		// The next check sees 20 >= 20, marks `TURNOVER` and reports failure.
		if (currentOfRound >= totalOfRound) {
			BattleEnemyDropManager.battleFailedStatus = (int)BattleEnemyDropManager.BattleFailedStatus.TURNOVER;
			sendBattleFightingEnd (0);
			return false;
		}
		
		currentOfRound++;
		BattleLogUtil.AddLog (0, true, string.Format (Game.Language.LanguageJP.DLOG_CurrentTurn, currentOfRound));
		return true;
	}

	public void  Destroy ()
	{
		Destroy (this);
	}
}
