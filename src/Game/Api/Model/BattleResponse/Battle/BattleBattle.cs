/*
 * Holds the quest part of a battle response as a tree. BattleBattle holds one BattleQuest, which
 * holds the quest's battle waves; each wave lists its monsters and optional reinforcements.
 * PrepareData cascades from the battle through the quest and each wave down to every monster, so a
 * single call on BattleBattle prepares them all. Clear rewards and the background carry plain data
 * and take no preparation step.
 */
using System.Collections.Generic;
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleBattle : BattleEntity
	{
        public BattleQuest quest;

		public override void PrepareData ()
		{
			quest.PrepareData();
		}
	}
	
	public class BattleQuest : BattleEntity
	{
		public int ID;
		public string name;
		public string description;
		
		public int required_stamina;
		
		public int gained_player_exp;
		
		public int gained_money;
		
		public int m_start_story_id;
		
		public int m_end_story_id;
		
		public bool is_chapter_last_quest;

        public int m_quest_battle_background_id;

		public List<BattleQuestBattle> quest_battles;

		public List<BattleQuestClearReward> quest_clear_rewards;
		
		public bool is_can_not_continue;

		public override void PrepareData ()
		{
			// quest_battles is not null-checked, so the response must include it.
			foreach (BattleQuestBattle battle in quest_battles)
			{
				battle.PrepareData();
			}
		}
	}
	
	public class BattleQuestBattle : BattleEntity
	{
		public int battle_order;

        public int boss_battle_type;
		
		public BattleQuestBattleBackground m_quest_battle_background;

		public List<BattleMonster> battle_monsters;

        public List<BattleMonster> reinforce_monsters;	

		public int reinforce_execute_remaining_monster_number;	
		public int reinforce_last_count;	

		public override void PrepareData ()
		{
			// battle_monsters must be present, while reinforcements below are optional and skipped
			// when absent.
			foreach (BattleMonster monster in battle_monsters)
			{
				monster.PrepareData();
			}
			
			if (reinforce_monsters != null)
			{
				foreach (BattleMonster monster in reinforce_monsters)
				{
					monster.PrepareData();
				}
			}
		}
	}
	
	public class BattleQuestClearReward
	{
		public int reward_item_type;
		public int m_reward_item_id;
		public int reward_amount;
	}
	
	public class BattleQuestBattleBackground
	{
		public string name;
		public string info;
	}
}
