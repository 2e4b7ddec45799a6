/*
 * Ally AI entity: Init installs friend parameters, and both attack choosers pick the sword skill
 * when those parameters mark it usable.
 */
using Game.Manager;
using Game.MasterEntities;
using UnityEngine;

public class PlayerAIFriendEntity : PlayerAIEntity
{
    public PlayerAIFriendEntity(BattlePlayer battleplayer) : base(battleplayer)
    {
        
    }

    public override void Init()
    {
        battlePlayerAIParameters = new PlayerAIFriendEntityParameters(battlePlayer);
        playerTacticsAIOrder = new PlayerTacticsAIOrder();
    }

    public override PlayerAICharacterFSM GetStrongestAttackFSM()
    {
        // Relies on Init having installed friend parameters, since any other parameter type would
        // make this cast null.
        if((battlePlayerAIParameters as PlayerAIFriendEntityParameters).canUseSwordSKill)
        {
            return PlayerAICharacterFSM.SWORD_SKILL;
        }
        else
        {
            return PlayerAICharacterFSM.NORMAL_ATTACK;
        }
    }

    public override PlayerAICharacterFSM GetStrongestAttackBasedOnTargetFSM(PlayerAIEntity target)
    {
        if(target == null)
        {
            return GetStrongestAttackFSM();
        }

        // A sword skill is chosen only for a target whose currentOfHp is above 100. For example,
        // 100 gives a normal attack and 101 gives the sword skill.
        if((battlePlayerAIParameters as PlayerAIFriendEntityParameters).canUseSwordSKill 
            && target.battlePlayer.battlePropertyObject.currentOfHp > 100)
        {
            return PlayerAICharacterFSM.SWORD_SKILL;
        }
        else
        {
            return PlayerAICharacterFSM.NORMAL_ATTACK;
        }
    }

}
