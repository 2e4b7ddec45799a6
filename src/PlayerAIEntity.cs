/*
 * Base AI wrapper around one battle player. The constructor stores the player first, because Init
 * reads it, then calls the virtual Init, so subclass overrides choose the parameter type before
 * their own constructor bodies run. Update refreshes those parameters, and both attack choosers
 * default to a normal attack.
 */
using Game.Manager;
using Game.MasterEntities;
using UnityEngine;

public class PlayerAIEntity
{
    public BattlePlayer battlePlayer;
    public PlayerTacticsAIOrder playerTacticsAIOrder;
    public PlayerAIEntityParameters battlePlayerAIParameters;

    public PlayerAIEntity(BattlePlayer battleplayer)
    {
        battlePlayer = battleplayer;
        Init();
    }

    public virtual void Init()
    {    
        battlePlayerAIParameters = new PlayerAIEntityParameters(battlePlayer);
        playerTacticsAIOrder = new PlayerTacticsAIOrder();
    }

    public virtual void Update()
    {
        battlePlayerAIParameters.Update();
    }

    public virtual PlayerAICharacterFSM GetStrongestAttackFSM()
    {
        return PlayerAICharacterFSM.NORMAL_ATTACK;
    }

    public virtual PlayerAICharacterFSM GetStrongestAttackBasedOnTargetFSM(PlayerAIEntity target)
    {
        return PlayerAICharacterFSM.NORMAL_ATTACK;
    }
}
