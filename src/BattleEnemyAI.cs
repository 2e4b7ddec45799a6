/*
 * Enemy action choice is passed entirely to SkillPointManager, and its result for the given enemy
 * is returned unchanged.
 */
using Game.Api.Model;

using Game.Manager;
using Game.Scene.Common;

using Game.Api.Model.BattleResponse.Battle;

public class BattleEnemyAI
{
	public BattleEnemyAI()
	{

	}
	
		 
	public BattleCheckUseSkillObject CreateAction(BattlePlayer battlePlayer){
		return SkillPointManager.getInstance ().enemyCanUseUnitSkill (battlePlayer);
	}

}
