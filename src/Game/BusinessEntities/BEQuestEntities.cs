/*
 * Builds the player's quest tree of worlds, chapters, groups and quests from the master-data
 * tables in GlobalData. Each node is marked cleared, locked or new by comparing master IDs with
 * the clear record from the player's sign-in data. Each level builds its children lazily on the
 * first Get call and caches them until RefreshSubDatas drops the cache. A parent's isCleared flag,
 * set while the parent is built, is read by its children's builders. IsNew results bubble up from
 * quests through groups and chapters to the world. The forLog flag selects a stricter pass that
 * leaves out nodes with nothing to show. BEQuestInfoManager lists worlds and clears the new flag
 * of a quest when it is played.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Game.GlobalData;
using Game.MasterEntities;
using LitJson;
using Game.Api.Model.PlayerSignIn;

using Game.Scene;
namespace Game.BusinessEntities
{
	public class BEQuestWorld:BEQuestEntity,IComparable
	{
		public MQuestWorld masterWorld;
		/// <summary>
		/// Cache filled by GetChapters and dropped by RefreshSubDatas; it does not record which
		/// forLog mode built it, so the first call's mode decides what later calls get.
		/// </summary>
		private List<BEQuestChapter> chapters;
		
		public BEQuestWorld(){}
		public static BEQuestWorld SAOWorld()
		{
			// The three named worlds map to fixed master IDs 1, 2 and 3.
			return WorldWithId(1);
		}
		public static BEQuestWorld ALOWorld()
		{
			return WorldWithId(2);
		}
		public static BEQuestWorld GGOWorld()
		{
			return WorldWithId(3);
		}
		public static BEQuestWorld WorldWithId(int worldId)
		{
			// An unknown ID leaves masterWorld null, because the cast of a missing entry yields
			// null.
			return new BEQuestWorld()
			{
				masterWorld = GlobalData.MasterData.questWorldHb[worldId] as MQuestWorld,
			};
		}
		/// <summary>
		/// Collects the master chapters whose parent world is this world, sorts them, then wraps
		/// each one and sets its flags from the player's last cleared chapter group and chapter.
		/// Example with last group 2 and last chapter 10: a group-1 chapter is cleared, group-2
		/// chapter 8 is cleared, group-2 chapter 10 uses its clear record, and any group-3 chapter
		/// is skipped.
		/// </summary>
		public List<BEQuestChapter> GetChapters(bool forLog = false)
		{
			if (chapters == null)
			{
                
				List<MQuesChapter> mastChapters = new List<MQuesChapter>();
				foreach(DictionaryEntry pair in GlobalData.MasterData.questChapterHb)
				{
					MQuesChapter chapter = pair.Value as MQuesChapter;
					if (chapter.m_parent_world_id != this.masterWorld.ID)
						continue;
					mastChapters.Add(chapter);
				}
				mastChapters.Sort();
				chapters = new List<BEQuestChapter>();
				// The whole filter rests on these two values from the shared sign-in record.
				int maxMasterChapterGroupID = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_quest_chapter_group_id;
				int maxMasterChapterID = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id;

                // Log mode leaves out locked chapters and chapters with no visible groups, instead
                // of listing them with a lock flag.
                if (forLog)
                {
                    foreach (MQuesChapter chapter in mastChapters)
                    {
                        BEQuestChapter chapterBE = new BEQuestChapter();
                        chapterBE.masterChapter = chapter;
                        if (chapter.m_quest_chapter_group_id > maxMasterChapterGroupID)
                            continue;
                        if (chapter.m_quest_chapter_group_id == maxMasterChapterGroupID
                                               && maxMasterChapterID <= chapter.ID)
                        {
                            PlayerCurrentClearedChapter clearChpt
                                = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
                                .current_cleared_chapters_hb[chapter.ID] as PlayerCurrentClearedChapter;

                            if (clearChpt == null)
                                continue;

                            if (clearChpt.is_lock)
                                continue;
                            // This builds and caches the chapter's groups in log mode while its
                            // isCleared flag is still false.
                            if (chapterBE.GetQuestGroups(forLog).Count == 0)
                                continue;
                            // The record is keyed by the chapter's last reached group. The chapter
                            // counts as cleared only when that group's last quest is cleared and
                            // no longer new.
                            PlayerCurrentClearedQuestGroup clearGrp =
                                GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
                                    .current_cleared_quest_groups_hb[clearChpt.last_m_quest_group_id]
                                    as PlayerCurrentClearedQuestGroup;
                            if (clearGrp != null)
                            {
                                if (!clearGrp.last_quest_is_new && clearGrp.last_quest_is_clear)
                                {
                                    chapterBE.isCleared = true;
                                }

                            }
                        }
                        else
                        {
                            chapterBE.isCleared = true;
                        }

                        chapters.Add(chapterBE);
                    }
                    // BEQuestChapter.CompareTo orders by master ID in descending order, so the
                    // highest chapter comes first.
                    chapters.Sort();
                }
				else
				{
					foreach (MQuesChapter chapter in mastChapters)
					{
						BEQuestChapter chapterBE = new BEQuestChapter();
						chapterBE.masterChapter = chapter;
						if (chapter.m_quest_chapter_group_id > maxMasterChapterGroupID)
							continue;
						if (chapter.m_quest_chapter_group_id == maxMasterChapterGroupID
						    && maxMasterChapterID <= chapter.ID)
						{
							PlayerCurrentClearedChapter clearChpt
								= GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
									.current_cleared_chapters_hb[chapter.ID] as PlayerCurrentClearedChapter;
							
							if (clearChpt == null)
								continue;
							
							PlayerCurrentClearedQuestGroup clearGrp =
								GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
										.current_cleared_quest_groups_hb[clearChpt.last_m_quest_group_id]
									as PlayerCurrentClearedQuestGroup;
							if (clearGrp != null)
							{
								if (!clearGrp.last_quest_is_new && clearGrp.last_quest_is_clear)
								{
									chapterBE.isCleared = true;
								}
								
							}
							// In normal mode a locked chapter is still listed, but it carries the
							// lock flag.
							chapterBE.isLocked = clearChpt.is_lock;
						}
						else
						{
							chapterBE.isCleared = true;
						}
						
						chapters.Add(chapterBE);
					}
					chapters.Sort();
				}
			}
			return chapters;
		}
		public override void RefreshSubDatas()
		{
			chapters = null;
		}
		public override bool IsNew()
		{
			// This builds the chapter cache in normal mode if it is not already filled.
			List<BEQuestChapter> chapters = this.GetChapters();
			foreach (BEQuestChapter chapter in chapters)
			{
				if (chapter.IsNew())
					return true;
			}
			return false;
		}
	}
	public class BEQuestChapter : BEQuestEntity ,IComparable
	{
		public MQuesChapter masterChapter;
		/// <summary>
		/// Cache for GetQuestGroups. The chapter's isCleared flag must be set before the first
		/// call, because the result is kept.
		/// </summary>
		private List<BEQuestGroup> questGroups;
		
		public BEQuestChapter(){}
			
		public MQuestWorld GetMastWorld()
		{
			//根据章节拿所属区域
			return BEQuestWorld.WorldWithId(masterChapter.m_parent_world_id).masterWorld;
		}
		
		public static BEQuestChapter ChapterOfMastId(int id)
		{
			return new BEQuestChapter()
			{
				masterChapter = GlobalData.MasterData.questChapterHb[id] as MQuesChapter
			};
		}
		
		/// <summary>
		/// Keeps the groups of this chapter. Groups with an ID above the chapter record's
		/// last_m_quest_group_id are skipped, lower IDs are cleared, and the equal ID stays
		/// uncleared. A chapter with no clear record gets no groups unless the chapter itself is
		/// cleared.
		/// </summary>
		public List<BEQuestGroup> GetQuestGroups(bool forLog = false)
		{
			if (questGroups == null)
			{
				if(forLog)
				{
					questGroups = new List<BEQuestGroup>();
					foreach(DictionaryEntry pair in GlobalData.MasterData.questGroupHb)
					{
						MQuestGroup mastGroup = pair.Value as MQuestGroup;
						
						BEQuestGroup be = new BEQuestGroup();
						be.masterGroup = mastGroup;
						if (mastGroup.m_quest_chapter_id != masterChapter.ID)
							continue;
						
						// For a cleared chapter, every group in it is cleared without reading the
						// player's record.
						if (isCleared)
						{
							be.isCleared = true;
							questGroups.Add(be);
							continue;
						}
						PlayerCurrentClearedChapter clearChpt
							= GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
								.current_cleared_chapters_hb[this.masterChapter.ID] as PlayerCurrentClearedChapter;
						if (clearChpt == null)
							continue;
						
						int maxMasterQuestGroupID = clearChpt.last_m_quest_group_id;
						if(mastGroup.ID > maxMasterQuestGroupID)
							continue;
						
						if(mastGroup.ID == maxMasterQuestGroupID)
						{
							// In log mode the current group is kept only if at least one quest
							// passes the log filter. The check also caches that group's quests.
							if (be.GetQuests(forLog).Count == 0)
								continue;
						}
						else
						{
							be.isCleared = true;
						}
						
						
						questGroups.Add(be);
					}
					questGroups.Sort();
				}
				else
				{
					questGroups = new List<BEQuestGroup>();
					foreach(DictionaryEntry pair in GlobalData.MasterData.questGroupHb)
					{
						MQuestGroup mastGroup = pair.Value as MQuestGroup;
						
						BEQuestGroup be = new BEQuestGroup();
						be.masterGroup = mastGroup;
						if (mastGroup.m_quest_chapter_id != masterChapter.ID)
							continue;
						
						if (isCleared)
						{
							be.isCleared = true;
							questGroups.Add(be);
							continue;
						}
						PlayerCurrentClearedChapter clearChpt
							= GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
								.current_cleared_chapters_hb[this.masterChapter.ID] as PlayerCurrentClearedChapter;
						if (clearChpt == null)
							continue;
						
						int maxMasterQuestGroupID = clearChpt.last_m_quest_group_id;
						if(mastGroup.ID > maxMasterQuestGroupID)
							continue;
						
						// The current group is kept with isCleared left false.
						if(mastGroup.ID == maxMasterQuestGroupID)
						{
							
						}
						else
						{
							be.isCleared = true;
						}
						
						
						questGroups.Add(be);
					}
					// Groups sort by master ID in descending order, as CompareTo does.
					questGroups.Sort();
				}
			}
			return questGroups;
		}
		public override void RefreshSubDatas()
		{
			questGroups = null;
		}
		public override bool IsNew()
		{
			// The groups are built before the cleared check, so even a cleared chapter fills its
			// cache here.
			List<BEQuestGroup> groups = this.GetQuestGroups();
			if (this.isCleared)
				return false;
			foreach (BEQuestGroup group in groups)
			{
				if (group.IsNew())
					return true;
			}
			return false;
		}
		/// <summary>
		/// Reversed comparison: a smaller ID returns 1, giving descending order. A null or foreign
		/// argument casts to null, the dereference throws, and it is rethrown as a plain Exception
		/// carrying only the message.
		/// </summary>
		public int CompareTo(object obj)
		{
			try {
				BEQuestChapter bechapter=obj as BEQuestChapter;
				if(this.masterChapter.ID<bechapter.masterChapter.ID){
					return 1;
				}else if(this.masterChapter.ID==bechapter.masterChapter.ID){
					return 0;
				}else{
					return -1;
				}
				
			}
			catch (Exception e) {
				throw new Exception(e.Message);
			}
		}
	}
	public class BEQuestGroup : BEQuestEntity ,IComparable
	{
		public MQuestGroup masterGroup;
		/// <summary>
		/// Public cache filled by GetQuests. It copies is_new from the record at build time, so
		/// later record changes show only after RefreshSubDatas.
		/// </summary>
		public List<BEQuest> quests;
		
		public BEQuestGroup(){}
		public static BEQuestGroup GroupWithMastID(int mastId)
		{
			return new BEQuestGroup()
			{
				masterGroup = GlobalData.MasterData.questGroupHb[mastId] as MQuestGroup,
			};
		}
		
		/// <summary>
		/// Keeps the quests of this group whose ID is at or below the group record's
		/// last_m_quest_id. Quests below that ID are cleared and not new. The last quest takes its
		/// flags from the record, unless the player has already moved to a later chapter. A group
		/// with no record gets no quests unless it is cleared.
		/// </summary>
		public List<BEQuest> GetQuests(bool forLog = false)
		{
			if (quests == null)
			{
				quests = new List<BEQuest>();
				// This is the player's last chapter ID; it is compared with this group's chapter.
				int maxMasterQuestChapterID = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id;
				if (forLog)
				{
					foreach (DictionaryEntry pair in GlobalData.MasterData.questHb)
					{
                        //这里获取了所有的任务
						MQuest mastQuest = pair.Value as MQuest;
						
						BEQuest be = new BEQuest();
						be.masterQuest = mastQuest;
						if (mastQuest.m_quest_group_id != this.masterGroup.ID)
							continue;
						
						// Quests with neither a start nor an end story are left out of the log.
						if (mastQuest.m_end_story_id == 0 && mastQuest.m_start_story_id == 0)
							continue;
				
						// For a cleared group, every quest in it is cleared and not new, with no
						// record lookup.
						if(isCleared)
						{
							quests.Add(be);
							be.isCleared = true;
							be.is_new = false;
							continue;
						}
						
						PlayerCurrentClearedQuestGroup clearGrp =
							GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
								.current_cleared_quest_groups_hb[this.masterGroup.ID] as PlayerCurrentClearedQuestGroup;
						// A group without a clear record has not been reached, so its quests are
						// left out.
						if (clearGrp == null)
							continue;
						if(clearGrp.last_m_quest_id < mastQuest.ID)
							continue;
						
						if (clearGrp.last_m_quest_id == mastQuest.ID)
						{
							// Example: if the record's last quest is in chapter 7 and the player's
							// last chapter is 9, then 9 > 7 and the quest is cleared. If the last
							// chapter is 7, the record flags decide.
							if (maxMasterQuestChapterID > masterGroup.m_quest_chapter_id)
							{
								be.is_new = false;
								be.isCleared = true;
								quests.Add(be);
							}
							else
							{
								be.is_new = clearGrp.last_quest_is_new;
								// In log mode a last quest still marked new is left out.
								if (!be.is_new)
								{
									be.isCleared = clearGrp.last_quest_is_clear;
									quests.Add(be);
								}
							}
							continue;
						}
						
						be.is_new = false;
						be.isCleared = true;
						quests.Add(be);
					}
					quests.Sort();
				}
				else
				{
					foreach (DictionaryEntry pair in GlobalData.MasterData.questHb)
					{
						//这里获取了所有的任务
						MQuest mastQuest = pair.Value as MQuest;
						
						BEQuest be = new BEQuest();
						be.masterQuest = mastQuest;
						if (mastQuest.m_quest_group_id != this.masterGroup.ID)
							continue;
						
						if(isCleared)
						{
							quests.Add(be);
							be.isCleared = true;
							be.is_new = false;
							continue;
						}
						PlayerCurrentClearedQuestGroup clearGrp =
							GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
								.current_cleared_quest_groups_hb[this.masterGroup.ID] as PlayerCurrentClearedQuestGroup;
						if (clearGrp == null)
							continue;
						if(clearGrp.last_m_quest_id < mastQuest.ID)
							continue;
						
						if (clearGrp.last_m_quest_id == mastQuest.ID)
						{
							// The same rule as in log mode, but a new last quest is still listed.
							if (maxMasterQuestChapterID > masterGroup.m_quest_chapter_id)
							{
								be.is_new = false;
								be.isCleared = true;
							}
							else
							{
								be.is_new = clearGrp.last_quest_is_new;
								if (!be.is_new)
									be.isCleared = clearGrp.last_quest_is_clear;
							}
						}
						else
						{
							be.is_new = false;
							be.isCleared = true;
						}
						
						quests.Add(be);
					}
					quests.Sort();
				}
			}
			return quests;
		}
		
		public override bool IsNew()
		{
			List<BEQuest> quests = this.GetQuests();
			// The quests are built before the cleared check, so the cache is filled either way.
			if (this.isCleared)
				return false;
			foreach (BEQuest quest in quests)
			{
				if (quest.IsNew())
					return true;
			}
			return false;
		}

		public override void RefreshSubDatas()
		{
			this.quests = null;
		}
		/// <summary>
		/// Descending by master ID, like BEQuestChapter, with the same rethrow on a null or foreign
		/// argument.
		/// </summary>
		public int CompareTo(object obj)
		{
			try {
				BEQuestGroup bechapter=obj as BEQuestGroup;
				if(this.masterGroup.ID<bechapter.masterGroup.ID){
					return 1;
				}else if(this.masterGroup.ID==bechapter.masterGroup.ID){
					return 0;
				}else{
					return -1;
				}
				
			}
			catch (Exception e) {
				throw new Exception(e.Message);
			}
		}
		
	}
	public class BEQuest : BEQuestEntity ,IComparable
	{
		public MQuest masterQuest;
		public bool is_new;
		/// <summary>
		/// These key-item fields are not set anywhere in this code.
		/// </summary>
		public int require_quest_key_item_num;
		public int m_quest_key_item_id;

        public BEQuest() { }
		
		/// <summary>
		/// Linear scan of the quest table. When nothing matches, a BEQuest with a null masterQuest
		/// is returned, never null.
		/// </summary>
		public static BEQuest QuestOfMastId(int mastQuestId)
		{
			BEQuest quest = new BEQuest();
			foreach(DictionaryEntry pair in GlobalData.MasterData.questHb)
			{
				MQuest mast = pair.Value as MQuest;
				if (mast.ID == mastQuestId)
				{
					quest.masterQuest = mast;
					break;
				}
			}
			return quest;
		}
		public override void RefreshSubDatas ()
		{
		}

		public override bool IsNew ()
		{
			if (isCleared)
				return false;
			// is_new counts only while the quest is not cleared.
			return is_new;
		}
		/// <summary>
		/// Ascending by master ID, the opposite of chapters and groups, so the lowest quest comes
		/// first.
		/// </summary>
		public int CompareTo(object obj)
		{
			try {
				BEQuest bechapter=obj as BEQuest;
				if(this.masterQuest.ID<bechapter.masterQuest.ID){
					return -1;
				}else if(this.masterQuest.ID==bechapter.masterQuest.ID){
					return 0;
				}else{
					return 1;
				}
				
			}
			catch (Exception e) {
				throw new Exception(e.Message);
			}
		}
	}
	
	public class BEQuestInfoManager
	{
		/// <summary>
		/// Shared static selection state. Every instance and caller sees the same values.
		/// </summary>
		public static int selectedQuestWorld = 0;
		public static int selectedQuestChapter;
		public static int selectedQuest;
		
		public BEQuestInfoManager(){}
		
		/// <summary>
		/// Wraps every master world in table enumeration order with no sort, then keeps at most the
		/// first three. For example, five worlds give the first three enumerated, and two give
		/// both.
		/// </summary>
		public static List<BEQuestWorld> GetAllQuestWorlds()
		{
			List<BEQuestWorld> worlds = new List<BEQuestWorld>();
			foreach (DictionaryEntry pair in GlobalData.MasterData.questWorldHb)
			{
				MQuestWorld world = pair.Value as MQuestWorld;
				BEQuestWorld be = new BEQuestWorld();
				be.masterWorld = world;
				worlds.Add(be);
			}
			BEQuestWorld[] arr = new BEQuestWorld[3];            
            if (worlds.Count > 3)
			{
                worlds.CopyTo(0, arr, 0, 3);
                List<BEQuestWorld> ret = new List<BEQuestWorld>();
                ret.AddRange(arr);
                return ret;
			}
			else
			{
				return worlds;
			}
		}
		
		/// <summary>
		/// Plays the quest with the given identifier.
		/// </summary>
		/// <param name='questId'>
		/// Quest identifier.
		/// </param>
		public static void PlayQuestOfId(int questId)
		{
			BEQuest quest = BEQuest.QuestOfMastId(questId);
			// Only the masterQuest check can trigger here, since QuestOfMastId never returns null.
			if (quest == null || quest.masterQuest == null)
				return;
			//管理组状态
			BEQuestGroup group = BEQuestGroup.GroupWithMastID(quest.masterQuest.m_quest_group_id);
			BEQuestChapter chapter = BEQuestChapter.ChapterOfMastId(group.masterGroup.m_quest_chapter_id);
			
			// The record is keyed by the quest's group ID. With no record, nothing changes.
			PlayerCurrentClearedQuestGroup curGrp=
				GlobalData.PlayerData.playerSignInResponseData.playerQuestClear
					.current_cleared_quest_groups_hb[group.masterGroup.ID] as PlayerCurrentClearedQuestGroup;
			if (curGrp != null)
			{
				// The flag is cleared only when the played quest is the group's last reached
				// quest. It changes the shared sign-in record directly, so cached quest trees keep
				// the old is_new until RefreshSubDatas.
				if (curGrp.last_m_quest_id == questId)
				{
					curGrp.last_quest_is_new = false;
				}
			}
		}
	}
}
