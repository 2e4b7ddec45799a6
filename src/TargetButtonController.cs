/*
 * Binds target buttons to enemy BattlePlayers by position. Init links each player and button to
 * each other, subscribes to the player's death event and routes button presses to
 * BattleGunsightManager. A death unhooks that button's press handler. Destroy unhooks every player
 * and button, so Init can run again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetButtonController : MonoBehaviour
{
	/// <summary>
	/// Indexed by BattlePlayer.positionID, so positions must be 0 to 3.
	/// </summary>
	public GameObject[] buttonArray = new GameObject[4];

	private List<BattlePlayer> battlePlayerList;

	private BattleGunsightManager battleGunsightManager;

	public void Init(List<BattlePlayer> list)
	{
		this.battleGunsightManager = GameObject.Find("Battle").GetComponent<BattleGunsightManager>();
		// The list is copied, so later changes to the caller's list do not change what Destroy
		// unhooks.
		this.battlePlayerList = new List<BattlePlayer>();
		this.battlePlayerList.AddRange(list);
		for (int i = 0; i < this.battlePlayerList.Count; i++)
		{
			this.battlePlayerList[i].targetButton = this.buttonArray[this.battlePlayerList[i].positionID];
			this.battlePlayerList[i].sendDead += new BattlePlayer.VoidDelegate(this.DeadHandler);
			this.buttonArray[this.battlePlayerList[i].positionID].GetComponent<TargetButton>().battlePlayer = this.battlePlayerList[i];
			UIEventListener.Get(this.buttonArray[this.battlePlayerList[i].positionID]).onPress += new UIEventListener.BoolDelegate(this.battleGunsightManager.ButtonOnPressHandler);
		}
	}

	public void DeadHandler(BattlePlayer battlePlayer)
	{
		UIEventListener.Get(battlePlayer.targetButton).onPress -= new UIEventListener.BoolDelegate(this.battleGunsightManager.ButtonOnPressHandler);
	}

	public void Destroy()
	{
		for (int i = 0; i < this.battlePlayerList.Count; i++)
		{
			this.battlePlayerList[i].sendDead -= new BattlePlayer.VoidDelegate(this.DeadHandler);
			UIEventListener.Get(this.buttonArray[this.battlePlayerList[i].positionID]).onPress -= new UIEventListener.BoolDelegate(this.battleGunsightManager.ButtonOnPressHandler);
		}
	}
}
