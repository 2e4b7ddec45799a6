/*
 * Static store for a battle's outcome: monster drops, per-character usage counts, level-up and
 * reward data, and display totals. AddDrops appends incoming drops to the main list and the temp
 * list while counting coins and items for display. PrepareDropList later merges duplicates in the
 * main list and totals coin drops into addingCoin. PrepareReturnedData tidies level-up data. All
 * state is static, so it lasts until some code resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Api.Model;
using Game.Api.Model.BattleResponse.Battle; 
using Game.Api.Model.BattleResponse.Player;
using Game.BusinessEntities;
using Game.Api;

/// <summary>
/// One usage record. is_npc and is_friend are 0/1 flags, and use_num grows through the Used*ForTime
/// methods.
/// </summary>
public class BattleCharacterUseNumberEntity
{
	public int character_id;
	public int is_npc;
	public int is_friend;
	public int use_num;
}

public class BattleEnemyDropManager {	
	// Data

	public static bool isUsingLocalBattleData = false;
	
	public static List<BattleCharacterUseNumberEntity> character_use_num = null;
	
	public static BEFriendInfo battleGuest;
	
	public static List<BattleQuestBattleMonsterDrop> battleQuestBattleMonsterDropList = new List<BattleQuestBattleMonsterDrop>();
	
	public static List<BattleQuestBattleMonsterDrop> battleQuestBattleMonsterDropListTempList = new List<BattleQuestBattleMonsterDrop>();

	public static int addingCoin;
	
	public static int gainedItemsCountForDisplay = 0;
	
	public static int gainedCoinForDisplay = 0;
	
	public static int battleFailedStatus = 0;

	/// <summary>
	/// Values of battleFailedStatus besides the give-up ones (0 paused, 1 lost) that the quest menu sets.
	/// </summary>
	public enum BattleFailedStatus
	{
		TURNOVER = 2
	}
	
	public static List<BELBattleFinishedLevelUpNpcCharacter> levelupNpcCharacters;
	
	public static BELBattleFinishedLevelUpHeroCharacter levelupHeroCharacter;
	
	public static BELBattleFinishedLevelUpPlayer levelUpPlayer;
	
	public static Hashtable beNpcCharactersBefore;
	
	public static Hashtable beNpcCharactersAfter;
	
	public static BEPlayerCharacterInfo beHeroCharacterBefore;
	
	public static BEPlayerCharacterInfo beHeroCharacterAfter;
	
	public static List<PlayerCharacterProficiency> unlockedWeaponCategory;
	
	public static List<BELBattleFinishDropEntity> monster_drop_list;
	
	public static List<LoginBonusEntity> quest_clear_rewards_info;
	
	public static BELBattleFinishQuestEntity quest_info;
	
	public static int get_total_ranking_point = 0;
	
	public static int unlockMChapterId = 0;
	
	public static bool isWin	= false;
	public static List<BattleItem> usedBattleItems = new List<BattleItem>();
	
	
	public static BELBattleFinishedHunterQuestEntity hunter_quest_info;	
	
	/// <summary>
	/// Timer cached by getTimer.
	/// </summary>
	private static MyTimer _timer;
	
	
	public static StringBuilder logStr = new StringBuilder();
	
	public static bool isReinforce = false;
	
	public static bool isInQuestResult = false;
	
	/// <summary>
	/// Adds only to the first record flagged as friend. Nothing happens when the list is null or
	/// has no friend record.
	/// </summary>
	public static void UsedFriendCharacterForTime(int time)
	{
		
		if(character_use_num != null){
			foreach( BattleCharacterUseNumberEntity entity in character_use_num )
			{
				if( entity.is_friend == 1 )
				{
					entity.use_num +=  time;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the record that is neither NPC nor friend, creating one with use_num 0 if there is
	/// none. For example, calling with 3 on an empty list adds one record with use_num 3 and
	/// character_id 0.
	/// </summary>
	public static void UsedHeroCharacterForTime( int time )
	{
		if(character_use_num != null){
		
			BattleCharacterUseNumberEntity freeCharacterEntity = null;
			foreach( BattleCharacterUseNumberEntity entity in character_use_num )
			{
				if( entity.is_npc == 0 && entity.is_friend == 0 ) 
				{
					freeCharacterEntity = entity;
					break;
				}
			}
			if( freeCharacterEntity == null )
			{
				freeCharacterEntity = new BattleCharacterUseNumberEntity();
				freeCharacterEntity.is_npc = 0;
				freeCharacterEntity.is_friend = 0;
				freeCharacterEntity.use_num = 0;
				character_use_num.Add(freeCharacterEntity);
			}
			freeCharacterEntity.use_num +=  time;
			
		}
	}
	
	/// <summary>
	/// Matches on both the NPC flag and the id. An unknown id is ignored, not added.
	/// </summary>
	public static void UsedNPCCharacterForTime(int id, int time)
	{
		if(character_use_num != null){
		
			foreach( BattleCharacterUseNumberEntity entity in character_use_num )
			{
				if( entity.is_npc == 1 && entity.character_id == id )
				{
					entity.use_num +=  time;
					break;
				}
			}
		}
	}
		
	/// <summary>
	/// Needs an object named Main Camera. The timer is added to it when missing and cached for
	/// later calls.
	/// </summary>
	public static MyTimer getTimer()
	{
		if(_timer == null)
		{
			_timer = GameObject.Find( "Main Camera" ).GetComponent<MyTimer>();
			if( _timer == null )
			{
				_timer =  GameObject.Find( "Main Camera" ).AddComponent<MyTimer>();
			}
		}
		return _timer;
	}
	
	
	
	/// <summary>
	/// Rebuilds levelupNpcCharacters, keeping only the first entry for each npc_character_id. Zero
	/// to-next-exp values on NPC, hero and player data become 500. A null NPC list becomes an empty
	/// one.
	/// </summary>
	public static void PrepareReturnedData()
	{
		List<BELBattleFinishedLevelUpNpcCharacter> replace = new List<BELBattleFinishedLevelUpNpcCharacter>();    
		if(levelupNpcCharacters != null){
			foreach( BELBattleFinishedLevelUpNpcCharacter character in levelupNpcCharacters )
			{
				if( NPCCharacterExistInlist( character, replace ) )
				{
					continue;
				}
				
				if( character.to_next_exp_after == 0 )
				{
					character.to_next_exp_after = 500;
				}
				if( character.to_next_exp_before == 0 )
				{
					character.to_next_exp_before = 500;
				}
				replace.Add( character );
			}
		}
		levelupNpcCharacters = replace;
		if( levelupHeroCharacter != null )
		{
			if( levelupHeroCharacter.to_next_exp_after == 0 )
			{
				levelupHeroCharacter.to_next_exp_after = 500;
			}
			if( levelupHeroCharacter.to_next_exp_before == 0 )
			{
				levelupHeroCharacter.to_next_exp_before = 500;
			}
		}
		if( levelUpPlayer != null )
		{
			if( levelUpPlayer.to_next_exp_after == 0 )
			{
				levelUpPlayer.to_next_exp_after = 500;
			}
			if( levelUpPlayer.to_next_exp_before == 0 )
			{
				levelUpPlayer.to_next_exp_before = 500;
			}
		}
	}
	/// <summary>
	/// Linear search by npc_character_id, so the duplicate check grows with the square of the list
	/// length.
	/// </summary>
	private static bool NPCCharacterExistInlist(BELBattleFinishedLevelUpNpcCharacter c, List<BELBattleFinishedLevelUpNpcCharacter> list)
	{
		foreach( BELBattleFinishedLevelUpNpcCharacter character in list )
		{
			if(character.npc_character_id == c.npc_character_id)
				return true;
		}
		return false;
	}
	
	
	#region logic functions for drop list
	
	// Remove folded drop item from the list at the same time calculating the total coins of the list
	
	public static void PrepareDropList()
	{
		// addingCoin is recomputed from zero on every call, so a second call after merging gives
		// the same total.
		addingCoin = 0; 
		List<BattleQuestBattleMonsterDrop> replace = new List<BattleQuestBattleMonsterDrop>();
		if(battleQuestBattleMonsterDropList != null){
			foreach( BattleQuestBattleMonsterDrop instance in battleQuestBattleMonsterDropList )
			{
				// Null entries and type 0 are dropped from the list entirely.
				if( instance == null )
					continue;
				if( instance.quest_drop_item_type == 0 )
					continue;
				// Type 12 amounts are summed before merging; for example, coin drops of 30 and 20
				// give addingCoin 50 and one entry with amount 50.
				if( instance.quest_drop_item_type == 12 )	{
					addingCoin += instance.amount;
				}
				
				BattleQuestBattleMonsterDrop exitingInstance = ExistingDropInDropList( instance, replace );
				if( exitingInstance == null )
				{
					replace.Add( instance );
				}
				else
				{
					// The amount is added into the kept object itself. AddDrops put the same
					// objects in the temp list, so that list shows the merged amount too.
					exitingInstance.amount += instance.amount;
				}
				
			}
		}
		battleQuestBattleMonsterDropList = replace;
	}
	
	// Compare drop instance with each instance in the list to determine if it already exits in the list
	private static BattleQuestBattleMonsterDrop ExistingDropInDropList(BattleQuestBattleMonsterDrop drop, List<BattleQuestBattleMonsterDrop> list)
	{
		if(list == null)
			return null;
		if( list.Count <= 0 )
			return null;
		if( drop.quest_drop_item_type == 9 )
			return null;
		
		foreach( BattleQuestBattleMonsterDrop instance in list )
		{
			if( instance.quest_drop_item_type == drop.quest_drop_item_type  && instance.master_id == drop.master_id )
			{
				return instance;
			}
		}
		
		return null;
	}
	
	public static void AddDrops(List<BattleQuestBattleMonsterDrop> dropList)
	{
		
			
		// Type 0 still goes into both lists but is skipped in the counts. Type 12 adds its amount
		// to the coin total and every other type adds to the item total. The totals are never
		// reset here.
		if( dropList != null )
		{
			battleQuestBattleMonsterDropList.AddRange( dropList );
			battleQuestBattleMonsterDropListTempList.AddRange(dropList);
			foreach( BattleQuestBattleMonsterDrop drop in dropList )
			{
				if( drop.quest_drop_item_type == 0 )
			        continue;
			   else if( drop.quest_drop_item_type == 12 )
					gainedCoinForDisplay += drop.amount;
				else
					gainedItemsCountForDisplay += drop.amount;
			}
		}
		
	}
	
	/// <summary>
	/// Reads the main list, so the results reflect merging only if PrepareDropList has run. Item
	/// covers types 2, 3, 4, 10, 11 and 14; Weapon covers 1, 5, 6 and 7; Card covers 9. Other drop
	/// types, such as 12, fall in no group.
	/// </summary>
	public static List<BattleQuestBattleMonsterDrop> GetDropsByType(Constants.DropType type)
	{
		List<BattleQuestBattleMonsterDrop> list = new List<BattleQuestBattleMonsterDrop>();
		
		foreach( BattleQuestBattleMonsterDrop drop in battleQuestBattleMonsterDropList )
		{
			if( type == Constants.DropType.Item )
			{
			  	if(drop.quest_drop_item_type == 2 ||  drop.quest_drop_item_type == 3 || drop.quest_drop_item_type == 4 || drop.quest_drop_item_type == 10 || drop.quest_drop_item_type == 11 || drop.quest_drop_item_type == 14 ){
					list.Add(drop);
					continue;
				}
			}else if(type == Constants.DropType.Weapon)
			{
			  	if(drop.quest_drop_item_type == 1 ||  drop.quest_drop_item_type == 5 || drop.quest_drop_item_type == 6 || drop.quest_drop_item_type == 7 ){
					list.Add(drop);
					continue;
				}
			}else if(type == Constants.DropType.Card)
			{
			    if(drop.quest_drop_item_type == 9){
					list.Add(drop);
				}
			}
			
		}
		
		return list;
	}
	#endregion
	
	/// <summary>
	/// Doubles by a left shift, and the Get method halves by an arithmetic right shift. Get(Set(x))
	/// returns x for x from -2^30 to 2^30-1; for example, 5 becomes 10 and then 5 again.
	/// </summary>
	public static int IntSet_CalculationOfDisplacement(int value){
	
		return value = value << 1;
		
	}
	
	public static int IntGet_CalculationOfDisplacement(int value){
	
		return value = value >> 1;
		
	}
	
}
