/*
 * Keeps one enemy AI entity per battle player and counts the bosses among them. OrganizeEntities
 * rebuilds the map so remaining players keep their entity objects, new players get fresh ones and
 * absent players drop out. UpdateGroupStatus adds bosses to bossCount, and ResetParams sets it
 * back to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAIEnemyEntityGroup : PlayerAIEntityGroup
{
    /// <summary>
    /// UpdateGroupStatus only increments it, so repeated calls keep adding until ResetParams clears
    /// it.
    /// </summary>
    public int bossCount;

    public PlayerAIEnemyEntityGroup(List<BattlePlayer> battleplayers) : base(battleplayers)
    {
    }

    protected override void CreateEntities()
    {

        playerAIEntities = new Dictionary<BattlePlayer, PlayerAIEntity>();

        foreach(BattlePlayer battlePlayer in battlePlayers)
        {
            playerAIEntities.Add(battlePlayer, new PlayerAIEnemyEntity(battlePlayer));
        }
    }

    protected override void OrganizeEntities()
    {
        if (playerAIEntities == null)
        {
            CreateEntities();
        }
        
        Dictionary<BattlePlayer, PlayerAIEntity> newplayers = new Dictionary<BattlePlayer, PlayerAIEntity>();

        foreach (BattlePlayer battlePlayer in battlePlayers)
        {
            if (playerAIEntities.ContainsKey(battlePlayer))
            {
                // A player listed twice in battlePlayers makes Dictionary.Add throw.
                newplayers.Add(battlePlayer, playerAIEntities[battlePlayer]);
            }
            else
            {
                newplayers.Add(battlePlayer, new PlayerAIEnemyEntity(battlePlayer));
            }
        }
        
        playerAIEntities = newplayers;
    }

    protected override void UpdateGroupStatus()
    {
        base.UpdateGroupStatus();
        
        foreach (PlayerAIEntity entity in playerAIEntities.Values)
        {
            // The as-cast gives null for other parameter types. Entities built here are
            // PlayerAIEnemyEntity, whose Init sets enemy parameters.
            PlayerAIEnemyEntityParameters parameters = entity.battlePlayerAIParameters as PlayerAIEnemyEntityParameters;

            if(parameters.isBoss)
            {
                bossCount++;
            }
        }
    }

    protected override void ResetParams()
    {
        base.ResetParams();
        bossCount = 0;
    }
}
