/*
 * One decision from PlayerTacticsAI: who acts, which action kind and whom to target.
 */
using UnityEngine;

public class PlayerTacticsAIOrder {

	public PlayerAICharacterFSM fsm;

	public BattlePlayer battlePlayer;
	private PlayerAIEntity _playerAIEntity;
	public BattlePlayer targetEnemy;
	private PlayerAIEntity _targetPlayerAIEntity;
	
	/// <summary>
	/// Set through this property so battlePlayer follows it; null clears both. The target property
	/// below does the same for targetEnemy.
	/// </summary>
	public PlayerAIEntity playerAIEntity {
		get {return _playerAIEntity;}
		set {_playerAIEntity = value;
			if(_playerAIEntity != null) {
				battlePlayer = _playerAIEntity.battlePlayer;
			}
			else
				battlePlayer = null;
		}
	}
	
	public PlayerAIEntity targetPlayerAIEntity {
		get {return _targetPlayerAIEntity;}
		set {_targetPlayerAIEntity = value;
			if(_targetPlayerAIEntity != null) {
				targetEnemy = _targetPlayerAIEntity.battlePlayer;
			}
			else 
				targetEnemy = null;
		}
	}
	
    public PlayerTacticsAIOrder() {
	}
	
}
