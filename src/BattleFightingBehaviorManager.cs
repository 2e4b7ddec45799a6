/*
 * Routes each actor's choice of action into the battle. `Init` looks up the scene objects named
 * "Battle" and "battlePanel" and subscribes to the panel's skill-player event. When a friend is
 * picked there, the handler closes the panel's items, clears the `witeForUseItem` flag on
 * `BattleFighting`, and, unless the player is dead, stores the chosen skill on the player and has
 * it build its action. Enemies get an action from `BattleEnemyAI` and set the static
 * `roundOverAndNextIsEnemy` flag. `Init` must run before `Destroy`, which removes the
 * subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Network;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;

public class BattleFightingBehaviorManager : MonoBehaviour
{
	private BattlePanel battlePanel;
	private BattleDataManager battleDataManager;
	public List<BattlePlayer> battleFriendsAndEnemiesList;
	
	private BattleOrderBallManager battleOrderBallManager;
	
	public delegate void VoidDelegate ();
	public event VoidDelegate sendBattleRoundOver;
	private BattleFighting battleFighting;
	public void  Init ()
	{
		battleDataManager = BattleDataManager.GetInstance ();
		battleOrderBallManager = (BattleOrderBallManager)GameObject.Find ("Battle").gameObject.GetComponent ("BattleOrderBallManager");
		
		// This keeps whatever list object the data manager's property returns at the time `Init`
		// runs.
		battleFriendsAndEnemiesList = battleDataManager.BattleFriendsAndEnemiesList;
		
		battlePanel = (BattlePanel)GameObject.Find ("battlePanel").GetComponent ("BattlePanel");
		
		battleFighting = (BattleFighting)GameObject.Find ("Battle").gameObject.GetComponent ("BattleFighting");
		
		// `Destroy` removes this handler with a new delegate for the same target and method, which
		// counts as equal, so the pair stays balanced.
		battlePanel.sendBattlePanelSkillPlayer += new BattlePanel.SendBattlePanelSkillPlayer (BattlePanelSkillPlayerHandler);
	}

	private void  BattlePanelSkillPlayerHandler (BattlePlayer battlePlayer, BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		// Items are disabled and the wait flag is cleared before the dead check, so a choice for a
		// dead player still closes the panel.
		battlePanel.SetItemsEnabled (false);
		battleFighting.witeForUseItem=false;
		if (battlePlayer.isDead) {
			return;
		}
		// The skill object is stored on the player as well as being passed on.
		battlePlayer.battleCheckUseSkillObject = battleCheckUseSkillObject;
		CreateFriendActorBehavior (battlePlayer, battleCheckUseSkillObject);
	}
		
	private void  CreateFriendActorBehavior (BattlePlayer battlePlayer, BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		// This local lookup shadows the field of the same name and is null-checked, unlike the
		// field.
		BattleFighting battleFighting = (BattleFighting)GameObject.Find ("Battle").gameObject.GetComponent ("BattleFighting");
		if (battleFighting != null) {
			battleFighting.battleGunsightManager.isEnabled = false;
		}

		// A player without an order ball gets one in an empty slot before its action is created.
		if (battlePlayer.battleOrderBall == null) {
			BattleOrderBall battleOrderBall = battleOrderBallManager.InsertToEmptyBattleOrderBall (battlePlayer);
		}
		battlePlayer.CreateActorBehavior (battleCheckUseSkillObject);
	}
	
	public void  CreateEnemyBehavior (BattlePlayer battlePlayer)
	{
		// The static flag is set before the enemy's action is built.
		BattleDataManager.roundOverAndNextIsEnemy = true;
		battlePlayer.CreateActorBehavior (new BattleEnemyAI ().CreateAction (battlePlayer));
	}
		
	public void  StartCreateActorBehavior ()
	{
	}

	public void  Destroy ()
	{
		battlePanel.sendBattlePanelSkillPlayer -= new BattlePanel.SendBattlePanelSkillPlayer (BattlePanelSkillPlayerHandler);
		// `this` is a component, so this call removes only this component, not its GameObject.
		Destroy (this);
	}
}
