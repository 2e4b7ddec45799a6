/*
 * Enemy AI entity whose Init, called from the base constructor, installs parameters that record
 * boss status plus a new tactics order.
 */
using Game.Manager;
using Game.MasterEntities;
using UnityEngine;

public class PlayerAIEnemyEntity : PlayerAIEntity
{
    public PlayerAIEnemyEntity(BattlePlayer battleplayer) : base(battleplayer)
    {
        
    }

    public override void Init()
    {
        battlePlayerAIParameters = new PlayerAIEnemyEntityParameters(battlePlayer);
        playerTacticsAIOrder = new PlayerTacticsAIOrder();
    }
}
