/*
 * Keeps one PlayerAIEntity for each BattlePlayer of a side and answers the tactics queries about
 * them: who can still act, who has a given skill or element, who has the least HP, and whom an
 * attacker of a given element should hit. The constructor builds the map from the first list. Each
 * Update then rebuilds the map in the new list's order, refreshes every entity and recounts alive,
 * dead, injured and status-ailmented members from the entities' parameters. A member counts as
 * able to act only if it has no action yet and is neither paralysed nor in chaos.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/**
 * Represents a group of entities
 */
public class PlayerAIEntityGroup {
	
	/// <summary>
	/// Recomputed from zero by UpdateGroupStatus on each Update. aliveCount plus deadCount equals
	/// the member count, and the same member can also add to injuredCount and statusAilmentedCount.
	/// </summary>
	public int aliveCount;
	public int deadCount;
	public int injuredCount;
	public int statusAilmentedCount; // Number of entities with abnormal statuses
	public Dictionary<int, int> elementalCount; // Entity count with specific elements
	
	/// <summary>
	/// OrganizeEntities swaps in a new map on every Update, so an entity object, with its state, is
	/// kept only while its player stays in the list.
	/// </summary>
	protected Dictionary<BattlePlayer, PlayerAIEntity> playerAIEntities;
	protected List<BattlePlayer> battlePlayers;
	
	/// <summary>
	/// CreateEntities is virtual and runs inside this constructor, so an override runs before the
	/// subclass constructor body and may rely only on battlePlayers, which is set just above.
	/// </summary>
	public PlayerAIEntityGroup(List<BattlePlayer> battleplayers){
		battlePlayers = battleplayers;
		CreateEntities();
	}
	
	/// <summary>
	/// Reorganize first so newly joined players also get their entity Update, then recount, so the
	/// counts read parameters after every entity has refreshed.
	/// </summary>
	public virtual void Update(List<BattlePlayer> battleplayers) {
		battlePlayers = battleplayers;
		OrganizeEntities();
		foreach(PlayerAIEntity pe in playerAIEntities.Values) {
			pe.Update();
		}
		UpdateGroupStatus();

	}
	
	public PlayerAIEntity GetPlayerAIEntity(BattlePlayer battleplayer) {
		if(playerAIEntities.ContainsKey(battleplayer)) {
			return playerAIEntities[battleplayer];
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first match in map enumeration order, or null. PlayerTacticsAI treats null as
	/// "no healer" and falls back to attacking.
	/// </summary>
	public PlayerAIEntity GetUnactionedPlayerAIEntityWithSkill(PlayerAIUnitSkillCategory playerAIUnitSkillCategory) {
		foreach(PlayerAIEntity pe in playerAIEntities.Values) {
			if(!pe.battlePlayer.hasCreateAction
			   && pe.battlePlayerAIParameters.playerAIUnitSkillCategory == playerAIUnitSkillCategory
			   && pe.battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis
			   && pe.battlePlayer.additionalEffectType != AdditionalEffectType.Chaos)
				return pe;
		}
		return null;
	}
	
	public PlayerAIEntity GetUnactionedPlayerAIEntityWithElement(int elementID) {
		foreach(PlayerAIEntity pe in playerAIEntities.Values) {
			if(!pe.battlePlayer.hasCreateAction && pe.battlePlayer.battlePropertyObject.elementalID == elementID
			   && pe.battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis
			   && pe.battlePlayer.additionalEffectType != AdditionalEffectType.Chaos)
				return pe;
		}
		return null;
	}
	
	/// <summary>
	/// Splits members into targets the attacker beats, draws with or loses to, takes the lowest-HP
	/// member of each bucket and weights its HP by 1, 2 or 3. Example: a win target with 300 HP
	/// scores 300, and a draw target with 120 HP scores 240, so the draw target is chosen.
	/// </summary>
	public PlayerAIEntity GetOptimizedTargetPlayerAIEntity(int attackerElementID) {
		List<PlayerAIEntity> playerAIEntitieToWin = new List<PlayerAIEntity>();
		List<PlayerAIEntity> playerAIEntitieToDraw = new List<PlayerAIEntity>();
		List<PlayerAIEntity> playerAIEntitieToLoose = new List<PlayerAIEntity>();
		
		foreach(PlayerAIEntity pe in playerAIEntities.Values) {
			int targetElementID = pe.battlePlayer.battlePropertyObject.elementalID;
			int gap = 3;
			// Cyclic three-way matchup: with attacker 1, target 2 gives 1 (win), target 0 gives 2
			// (lose), target 1 gives 0 (draw). If the attacker's ID exceeds the target's by more
			// than 3, the C# remainder is negative, so the member lands in no bucket.
			int difference = (targetElementID - attackerElementID + gap) % gap;
			
			if(difference == 0)
				playerAIEntitieToDraw.Add(pe);
			else if (difference == 1)
				playerAIEntitieToWin.Add(pe);
			else if (difference == 2)
				playerAIEntitieToLoose.Add(pe);
		}
		
		PlayerAIEntity bestTargetToWin = GetLowestHPPlayerAIEntityFromList(playerAIEntitieToWin);
		PlayerAIEntity bestTargetToDraw = GetLowestHPPlayerAIEntityFromList(playerAIEntitieToDraw);
		PlayerAIEntity bestTargetToLoose = GetLowestHPPlayerAIEntityFromList(playerAIEntitieToLoose);
		
		// Holds at most three entries, one for each non-empty bucket.
		Dictionary<PlayerAIEntity, float> lowHpReduceProductDictionary = new Dictionary<PlayerAIEntity, float>();
		if(bestTargetToWin != null)
			lowHpReduceProductDictionary.Add(bestTargetToWin, bestTargetToWin.battlePlayer.battlePropertyObject.currentOfHp * PlayerAIConstants.TARGET_HP_WEIGHT_WIN);
		if(bestTargetToDraw != null)
			lowHpReduceProductDictionary.Add(bestTargetToDraw, bestTargetToDraw.battlePlayer.battlePropertyObject.currentOfHp * PlayerAIConstants.TARGET_HP_WEIGHT_DRAW);
		if(bestTargetToLoose != null)
			lowHpReduceProductDictionary.Add(bestTargetToLoose, bestTargetToLoose.battlePlayer.battlePropertyObject.currentOfHp * PlayerAIConstants.TARGET_HP_WEIGHT_LOOSE);
		
		PlayerAIEntity targetEntity = null;
		// Starting bound: a weighted product of 1000000 or more is never chosen, and with no
		// candidates the result is null. Strict < keeps the earlier of two equal products.
		float lowestHpProduct = 1000000f;
		foreach(KeyValuePair<PlayerAIEntity, float> pair in lowHpReduceProductDictionary) {
			if(pair.Value < lowestHpProduct) {
				lowestHpProduct = pair.Value;
				targetEntity = pair.Key;
			}
		}


		return targetEntity;
	}
	
	public PlayerAIEntity GetLowestHPPlayerAIEntity() {
		return GetLowestHPPlayerAIEntityFromList(playerAIEntities.Values.ToList());
	}
	
	/// <summary>
	/// The caller must ensure at least one unactioned member exists: with an empty list
	/// Random.Range(0, 0) returns 0 and indexing throws. PullOrder checks this before any order is
	/// built.
	/// </summary>
	public PlayerAIEntity GetRandomUnActionedPlayerAIEntity() {
		List<PlayerAIEntity> unactionedList = GetUnActionedPlayerAIEntities();
		return unactionedList[Random.Range(0, unactionedList.Count)];
	}
	
	public PlayerAIEntity GetRandomPlayerAIEntity() {
		List<PlayerAIEntity> peList = playerAIEntities.Values.ToList();
		return peList[Random.Range(0, playerAIEntities.Count)];
	}
	
	public List<BattlePlayer> GetUnActionedBattlePlayers() {
		return  battlePlayers.Where(bp => !bp.hasCreateAction
		                                 && bp.additionalEffectType != AdditionalEffectType.Paralysis
		                            	 && bp.additionalEffectType != AdditionalEffectType.Chaos).ToList();
	}
	
	public List<PlayerAIEntity> GetUnActionedPlayerAIEntities() {
		return playerAIEntities.Where(kvp => !kvp.Key.hasCreateAction
		                                     && kvp.Key.additionalEffectType != AdditionalEffectType.Paralysis
		                                     && kvp.Key.additionalEffectType != AdditionalEffectType.Chaos)
								.Select(kvp => kvp.Value)
								.ToList();
	}
	
	public BattlePlayer GetRandomUnActionedBattlePlayer() {
		List<BattlePlayer> unactionedList = GetUnActionedBattlePlayers();
		return unactionedList[Random.Range(0, unactionedList.Count)];
	}
	
	/// <summary>
	/// True as soon as any member carries a harmful or helpful effect of the given category.
	/// Callers use it to skip a buff or debuff whose effect is already present in the group.
	/// </summary>
	public bool hasDoubleAdditionalEffectinGroup(int m_attached_effect_category_id){
		foreach(BattlePlayer battlePlayer in playerAIEntities.Keys) {
			for(int i = 0; i < battlePlayer.additionalHarmfulEffectList.Count; i++){
				AdditionalEffect additionalEffect = (AdditionalEffect)battlePlayer.additionalHarmfulEffectList[i];
                if (additionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == m_attached_effect_category_id)
	    			return true;
            }
			for(int i = 0; i < battlePlayer.additionalHelpfulEffectList.Count; i++){
				AdditionalEffect additionalEffect = (AdditionalEffect)battlePlayer.additionalHelpfulEffectList[i];
                if (additionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == m_attached_effect_category_id)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null for a null or empty list. Strict &lt; keeps the earliest of tied members.
	/// </summary>
	protected PlayerAIEntity GetLowestHPPlayerAIEntityFromList(List<PlayerAIEntity> list) {
		if(list == null || list.Count == 0)
			return null;
		float lowestHp = list[0].battlePlayer.battlePropertyObject.currentOfHp;
		PlayerAIEntity lowestHpPlayerAIEntity = list[0];
		foreach(PlayerAIEntity pe in list) {
			if(pe.battlePlayer.battlePropertyObject.currentOfHp < lowestHp) {
				lowestHp = pe.battlePlayer.battlePropertyObject.currentOfHp;
				lowestHpPlayerAIEntity = pe;
			}
		}
		return lowestHpPlayerAIEntity;
	}
	
	protected virtual void CreateEntities() {
		playerAIEntities = new Dictionary<BattlePlayer, PlayerAIEntity>();
		foreach(BattlePlayer bp in battlePlayers) {
			playerAIEntities.Add(bp, new PlayerAIEntity(bp));
		}
	}
	
	/// <summary>
	/// Rebuilds the map in battlePlayers order, reusing existing entities, creating entities for
	/// new players and dropping players no longer listed. A player listed twice makes
	/// Dictionary.Add throw.
	/// </summary>
	protected virtual void OrganizeEntities () {
		if(playerAIEntities == null) {
			CreateEntities();
		}
		
		Dictionary<BattlePlayer, PlayerAIEntity> orderedPairs = new Dictionary<BattlePlayer, PlayerAIEntity>();
		foreach(BattlePlayer bp in battlePlayers) {
			if(playerAIEntities.ContainsKey(bp)) {
				orderedPairs.Add(bp, playerAIEntities[bp]);
			}
			else
				orderedPairs.Add(bp, new PlayerAIEntity(bp));
		}
		playerAIEntities = orderedPairs;
	}
	
	/// <summary>
	/// Counts are reset first so repeated Updates never accumulate.
	/// </summary>
	protected virtual void UpdateGroupStatus() {
		ResetParams();
		foreach(PlayerAIEntity pe in playerAIEntities.Values) {
			PlayerAIEntityParameters param = pe.battlePlayerAIParameters;
			if(param.needHeal)
				injuredCount++;
			if(param.isDead)
				deadCount++;
			else {
				aliveCount++;
			}
			if(param.isStatusAilmented)
				statusAilmentedCount++;
		}
	}
	
	protected virtual void ResetParams() {
		aliveCount = 0;
		deadCount = 0;
		injuredCount = 0;
		statusAilmentedCount = 0;
		elementalCount = new Dictionary<int, int>();
	}
}
