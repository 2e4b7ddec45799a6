/*
 * Builds one action order for the player's side on each PullOrder call by passing a single order
 * object through a chain of stages: heal priority, attack priority, combo control, target priority
 * and battle style. Each stage picks its branch from a static setting and either fills part of the
 * order or hands it to the next stage. Init must run first to find the ball manager, build both
 * entity groups and set the settings. Update then refreshes both groups from BattleDataManager and
 * should precede PullOrder so the injured counts and action flags are current.
 */
using UnityEngine;

public class PlayerTacticsAI {
	
	/// <summary>
	/// Looked up on the "Battle" GameObject in Init and looked up again on each COMBO decision.
	/// </summary>
	private BattleOrderBallManager battleOrderBallManager;
	private BattleOrderBallOptimization battleOrderBallOptimization;
	
	private PlayerAIFriendEntityGroup playerAIFriendEntityGroup;
	private PlayerAIEnemyEntityGroup playerAIEnemyEntityGroup;
	
	/// <summary>
	/// Static, so every instance shares these settings and each Init resets them to the defaults
	/// below.
	/// </summary>
	public static PlayerAIAttackPriority tempPlayerAIAttackPriority;
	public static PlayerAIComboControl tempPlayerAIComboControl;
	public static PlayerAIBattleStyle tempPlayerAIBattleStyle;
	public static PlayerAICharacterTargetPriority tempPlayerAICharacterTargetPriority;
	
	public static PlayerAIHealPriority tempPlayerAIHealPriority;
	public static PlayerAIHealMinimumLevel tempPlayerAIHealMinimumLevel;
	public float healMinimumHP;
	public float comboLimit;
	
    public PlayerTacticsAI() {
	}
	
	/// <summary>
	/// GameObject.Find returns null when no object named "Battle" exists, and GetComponent on it
	/// then throws, so this needs the battle scene to be loaded.
	/// </summary>
	public void Init() {
		battleOrderBallOptimization = new BattleOrderBallOptimization();
		battleOrderBallManager = GameObject.Find("Battle").GetComponent<BattleOrderBallManager>();
		playerAIFriendEntityGroup = new PlayerAIFriendEntityGroup(BattleDataManager.GetInstance().FriendsList);
		playerAIEnemyEntityGroup = new PlayerAIEnemyEntityGroup(BattleDataManager.GetInstance().EnemiesList);
		
		tempPlayerAIAttackPriority = PlayerAIAttackPriority.RANDOM;
		tempPlayerAIComboControl = PlayerAIComboControl.ENDLESS;
		tempPlayerAIBattleStyle = PlayerAIBattleStyle.BALANCED;
		tempPlayerAICharacterTargetPriority = PlayerAICharacterTargetPriority.LEFT_HP;
		
		tempPlayerAIHealPriority = PlayerAIHealPriority.FLAT;
		tempPlayerAIHealMinimumLevel = PlayerAIHealMinimumLevel.MEDIUM;
	}

	public void Update() {
		playerAIFriendEntityGroup.Update(BattleDataManager.GetInstance().FriendsList);
		playerAIEnemyEntityGroup.Update(BattleDataManager.GetInstance().EnemiesList);
	}
	
	/// <summary>
	/// When no friend can act, returns a NONE order with every reference cleared. This check also
	/// keeps the later random picks from indexing an empty list.
	/// </summary>
	public PlayerTacticsAIOrder PullOrder() {

		PlayerTacticsAIOrder order = new PlayerTacticsAIOrder();

		// Edge case
		if(playerAIFriendEntityGroup.GetUnActionedPlayerAIEntities().Count == 0) {
			order.fsm = PlayerAICharacterFSM.NONE;
			order.targetEnemy = null;
			order.battlePlayer = null;
			order.playerAIEntity = null;
			return order;
		}
		
		/** Heal Priority Checking **/
		UpdateTempPlayerAIHealPriority(playerAIFriendEntityGroup, playerAIEnemyEntityGroup, order);

		return order;
	}

	/// <summary>
	/// FLAT: if any friend is injured and an able healer exists, the healer uses its unit skill,
	/// unless that skill carries a nonzero effect category already present on some friend. Every
	/// other case falls through to the attack stage. A heal order sets no target and skips all
	/// later stages.
	/// </summary>
	private void UpdateTempPlayerAIHealPriority (PlayerAIFriendEntityGroup friendEGroup, PlayerAIEnemyEntityGroup enemyEGroup, PlayerTacticsAIOrder order) {
		switch(tempPlayerAIHealPriority) {
		case PlayerAIHealPriority.FLAT:
			if(friendEGroup.injuredCount > 0) {
				PlayerAIEntity healer = friendEGroup.GetUnactionedPlayerAIEntityWithSkill(PlayerAIUnitSkillCategory.HEAL);
				if(healer != null){
					if(healer.battlePlayerAIParameters.playerAIUnitSkillAdditionalEffectCategory == 0 ||
					   !friendEGroup.hasDoubleAdditionalEffectinGroup(healer.battlePlayerAIParameters.playerAIUnitSkillAdditionalEffectCategory)) {
						order.playerAIEntity = healer;
						order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
						order.targetEnemy = null;
					}
					else
						UpdateTempPlayerAIAttackPriority(friendEGroup, enemyEGroup, order);
				}
				else
					UpdateTempPlayerAIAttackPriority(friendEGroup, enemyEGroup, order);
			}
			else
				UpdateTempPlayerAIAttackPriority(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAIHealPriority.LOW_POWER:
		case PlayerAIHealPriority.HIGH_POWER:
			
			break;
		case PlayerAIHealPriority.NONE:
			UpdateTempPlayerAIAttackPriority(friendEGroup, enemyEGroup, order);
			break;
		}
	}
	
	/// <summary>
	/// COMBO feeds the optimizer the current order balls and the friends still able to act, then
	/// lets combo control pick. DAMAGE and RANDOM take the same path: a random able friend, then
	/// target selection.
	/// </summary>
	private void UpdateTempPlayerAIAttackPriority(PlayerAIFriendEntityGroup friendEGroup, PlayerAIEnemyEntityGroup enemyEGroup, PlayerTacticsAIOrder order) {
		switch(tempPlayerAIAttackPriority) {
		case PlayerAIAttackPriority.COMBO:
			battleOrderBallManager = GameObject.Find("Battle").GetComponent<BattleOrderBallManager>();
			battleOrderBallOptimization.SetRegisteredBattleOrderBalls(battleOrderBallManager.GetBattleOrderBallList());
			battleOrderBallOptimization.SetUnregisteredPlayerCharacters(friendEGroup.GetUnActionedBattlePlayers());
			battleOrderBallOptimization.Update();
			UpdateTempPlayerAIComboControl(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAIAttackPriority.DAMAGE:
			order.playerAIEntity = friendEGroup.GetRandomUnActionedPlayerAIEntity();
			UpdateTempPlayerAICharacterTargetPriority(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAIAttackPriority.RANDOM:
			order.playerAIEntity = friendEGroup.GetRandomUnActionedPlayerAIEntity();
			UpdateTempPlayerAICharacterTargetPriority(friendEGroup, enemyEGroup, order);
			break;
		}
	}
	
	/// <summary>
	/// ENDLESS takes the colour the optimizer recommends for the current attack slot and uses its
	/// int value as an element ID to find an able friend of that element. OTHERS, or no such
	/// friend, falls back to a random able friend. order.playerAIEntity is still null here, because
	/// the heal stage only sets it when it ends the chain.
	/// </summary>
	private void UpdateTempPlayerAIComboControl (PlayerAIFriendEntityGroup friendEGroup, PlayerAIEnemyEntityGroup enemyEGroup, PlayerTacticsAIOrder order) {
		switch(tempPlayerAIComboControl) {
		case PlayerAIComboControl.ENDLESS:
			BallColor recommandedColor = battleOrderBallOptimization.GetColorAtIndex(battleOrderBallManager.GetCurrentAttackOrder());
			if(recommandedColor != BallColor.OTHERS)
				order.playerAIEntity = friendEGroup.GetUnactionedPlayerAIEntityWithElement((int)recommandedColor);
			
			if(order.playerAIEntity == null) {
				order.playerAIEntity = friendEGroup.GetRandomUnActionedPlayerAIEntity();
			}
			UpdateTempPlayerAICharacterTargetPriority(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAIComboControl.BREAK_BEFORE_ENEMY:
		case PlayerAIComboControl.USE_PERCENTAGE:
		case PlayerAIComboControl.NONE:
		
			break;
		}
	}
	
	/// <summary>
	/// Each branch that finds a target sets targetPlayerAIEntity, which also fills targetEnemy. On
	/// null the target stays unset. AUTO reads order.battlePlayer, which the playerAIEntity setter
	/// filled from the acting friend.
	/// </summary>
	private void UpdateTempPlayerAICharacterTargetPriority(PlayerAIFriendEntityGroup friendEGroup, PlayerAIEnemyEntityGroup enemyEGroup, PlayerTacticsAIOrder order) {
		if(order.playerAIEntity == null)
			Debug.LogError("go get your entity");
		switch(tempPlayerAICharacterTargetPriority) {
		case PlayerAICharacterTargetPriority.LEFT_HP:
			PlayerAIEntity targetLeftHPEntity = enemyEGroup.GetLowestHPPlayerAIEntity();
			if(targetLeftHPEntity != null) {
				order.targetPlayerAIEntity = targetLeftHPEntity;
			}
			UpdateTempPlayerAIBattleStyle(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAICharacterTargetPriority.LEVEL_GAP:
		case PlayerAICharacterTargetPriority.ALL:
		case PlayerAICharacterTargetPriority.SINGLE:
			break;
		case PlayerAICharacterTargetPriority.AUTO:
			PlayerAIEntity targetEntity = enemyEGroup.GetOptimizedTargetPlayerAIEntity(order.battlePlayer.battlePropertyObject.elementalID);
			if(targetEntity != null)
				order.targetPlayerAIEntity = targetEntity;
			UpdateTempPlayerAIBattleStyle(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAICharacterTargetPriority.RANDOM:
			PlayerAIEntity targetPlayerAIEntity = enemyEGroup.GetRandomPlayerAIEntity();
			if(targetPlayerAIEntity != null) {
				order.targetPlayerAIEntity = targetPlayerAIEntity;
			}
			UpdateTempPlayerAIBattleStyle(friendEGroup, enemyEGroup, order);
			break;
		case PlayerAICharacterTargetPriority.SYSTEM_DEFAULT:
			order.targetPlayerAIEntity = null;
			UpdateTempPlayerAIBattleStyle(friendEGroup, enemyEGroup, order);
			break;
		}
	}
	
	/// <summary>
	/// Chooses the action kind for the acting friend. ANTI_BOSS uses unit skills only while the
	/// enemy group reports a boss and otherwise makes a normal attack. BALANCED always considers
	/// the skill. A BUFF is skipped when its effect is already on a friend, and a DEBUFF when its
	/// effect is already on an enemy; the friend then uses its strongest attack against the chosen
	/// target.
	/// </summary>
	private void UpdateTempPlayerAIBattleStyle (PlayerAIFriendEntityGroup friendEGroup, PlayerAIEnemyEntityGroup enemyEGroup, PlayerTacticsAIOrder order) {
		switch(tempPlayerAIBattleStyle) {
		case PlayerAIBattleStyle.ANTI_BOSS:
			PlayerAIFriendEntity pafe = order.playerAIEntity as PlayerAIFriendEntity;
			PlayerAIFriendEntityParameters param = pafe.battlePlayerAIParameters as PlayerAIFriendEntityParameters;
			if(enemyEGroup.bossCount > 0) {
				if(param.playerAIUnitSkillCategory != PlayerAIUnitSkillCategory.NONE) {
					// Categories without a case here leave order.fsm as it was.
					switch(param.playerAIUnitSkillCategory) {
					case PlayerAIUnitSkillCategory.HEAL:
						order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
						break;
						
					case PlayerAIUnitSkillCategory.BUFF:
						if(!friendEGroup.hasDoubleAdditionalEffectinGroup(param.playerAIUnitSkillAdditionalEffectCategory))
							order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
						else
							order.fsm = pafe.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
						break;
						
					case PlayerAIUnitSkillCategory.DEBUFF:
						if(!enemyEGroup.hasDoubleAdditionalEffectinGroup(param.playerAIUnitSkillAdditionalEffectCategory))
							order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
						else
							order.fsm = pafe.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
						break;
					}
				}
				else {
					order.fsm = pafe.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
				}
			}
			else {
				order.fsm = PlayerAICharacterFSM.NORMAL_ATTACK;
			}
			break;
		
		case PlayerAIBattleStyle.BALANCED:
			PlayerAIFriendEntity pafe2 = order.playerAIEntity as PlayerAIFriendEntity;
			PlayerAIFriendEntityParameters param2 = pafe2.battlePlayerAIParameters as PlayerAIFriendEntityParameters;
			if(param2.playerAIUnitSkillCategory != PlayerAIUnitSkillCategory.NONE) {
				switch(param2.playerAIUnitSkillCategory) {
				case PlayerAIUnitSkillCategory.HEAL:
					order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
					break;
					
				case PlayerAIUnitSkillCategory.BUFF:
					if(!friendEGroup.hasDoubleAdditionalEffectinGroup(param2.playerAIUnitSkillAdditionalEffectCategory))
						order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
					else
						order.fsm = pafe2.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
					break;
					
				case PlayerAIUnitSkillCategory.DEBUFF:
					if(!enemyEGroup.hasDoubleAdditionalEffectinGroup(param2.playerAIUnitSkillAdditionalEffectCategory))
						order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
					else
						order.fsm = pafe2.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
					break;
				
				// UNCATEGORIZED skills are always used, with no duplicate-effect check.
				case PlayerAIUnitSkillCategory.UNCATEGORIZED:
					order.fsm = PlayerAICharacterFSM.UNIT_SKILL;
					break;
				default:
					order.fsm = pafe2.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
					break;
				}
			}
			else {
				order.fsm = pafe2.GetStrongestAttackBasedOnTargetFSM(order.targetPlayerAIEntity);
			}
			break;
		
		case PlayerAIBattleStyle.OFFENSIVE:
		case PlayerAIBattleStyle.CONTROL:
			break;
		case PlayerAIBattleStyle.NO_SKILL:
			order.fsm = PlayerAICharacterFSM.NORMAL_ATTACK;
			break;
		}
	}
}
