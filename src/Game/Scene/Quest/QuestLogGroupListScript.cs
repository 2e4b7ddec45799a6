/*
 * Lists the quest groups of one world as rows built from a prefab, and on a tap replays that
 * group's story scenarios one after another. questGroups and worldId have to be set before Start,
 * which sets the header style and builds the rows. Each row is named after its group's ID, and the
 * click handler finds the group again by parsing that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.Scene;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scenario;
using Game.MasterEntities;
using Game.Language;

namespace Game.Scene.Quest
{
	public class QuestLogGroupListScript : MonoBehaviour {
		public UIGrid theGrid;

		[HideInInspector]
		public List< BEQuestGroup > questGroups = null;
		
		[HideInInspector]
		public int worldId = 0;
		
		List< GameObject > gameObjects = null;
		
		/// <summary>
		/// Destroys the rows from an earlier build before creating new ones; a null questGroups
		/// leaves the grid empty.
		/// </summary>
		void ReloadData(){
			
			if(gameObjects == null){
				gameObjects = new List<GameObject>();
			}else{
				foreach (GameObject item in gameObjects) {
					UnityEngine.Object.Destroy(item);
				}
				gameObjects.Clear();
			}
			
			if(questGroups == null){
				return;
			}
			
			for(int counter = 0; counter < questGroups.Count; counter++){
				GameObject newGo = (GameObject)GameObject.Instantiate(Resources.Load("prefab/QuestChapterSelectItem"));
				newGo.name = questGroups[counter].masterGroup.ID.ToString();
				newGo.transform.parent = theGrid.transform;
				newGo.transform.localScale = Vector3.one;				
				newGo.transform.localPosition = Vector3.zero;
				string spriteName = string.Empty;
				// Worlds 1 and 2 each get their own list background, and every other value falls
				// back to the third one.
				switch (worldId) {
				case 1:
					spriteName = "listBg_sao";
					break;
				case 2:
					spriteName = "listBg_alo";
					break;
				default:
					spriteName = "listBg_ggo";
					break;
				}
				newGo.GetComponent<UISprite>().spriteName = spriteName;
				newGo.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "Quest" + questGroups[counter].masterGroup.quest_group_order;
				newGo.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = questGroups[counter].masterGroup.name;
				newGo.transform.FindChild("NewLabel").gameObject.SetActive(true);
				// A group that is not new gets an empty sprite name, so its tag shows nothing even
				// though the tag object stays active.
				newGo.transform.FindChild("NewLabel").gameObject.GetComponent<UISprite>().spriteName = ( questGroups[counter].IsNew() ? "02_Quest_New_tag" : string.Empty);
				
				if(questGroups[counter].IsNew() == true)
				{
					Common.NewIconTweenDrive.DriveNewIconTweenAnimation(newGo.transform.FindChild("NewBg").gameObject);
				}else {
					newGo.transform.FindChild("NewBg").gameObject.SetActive(false);
				}
				newGo.transform.FindChild("ClearLabel").gameObject.GetComponent<UISprite>().spriteName = ( questGroups[counter].isCleared ? "02_Quest_Clear_tag" : string.Empty);
				
				UIEventListener.Get(newGo).onClick = ButtonClickHandler;
				
				gameObjects.Add(newGo);
				
			}
			
			// Every row is created at the origin, and this asks the grid to lay them out.
			theGrid.repositionNow = true;

		}
		
		public void ButtonClickHandler(GameObject go){

			//セレクトSEを流す
			new CriAtomSourceCreator().CreateSE("SE_010001");

			BEQuestGroup _questGroup = null;
			foreach (BEQuestGroup questGroup in questGroups)
			{
				if (questGroup.masterGroup.ID == Int32.Parse(go.name))
				{
					_questGroup = questGroup;
					break;
				}
			}
			
			// Quests are sorted first. A cleared quest queues its start and end stories, an
			// uncleared one queues only its start story, and story ids of 0 or below are skipped.
			// For example, a cleared quest with stories 10 and 11 followed by an uncleared one
			// with 12 and 13 queues 10, 11, 12.
			utageNames = new List<string>();
			
			if (_questGroup != null)
			{
				List<BEQuest> quests =_questGroup.GetQuests(false);
				quests.Sort();
				for (int i = 0; i < quests.Count; i++)
				{
					if (quests[i].isCleared == true)
					{
						if(quests[i].masterQuest.m_start_story_id > 0)
						{
							utageNames.Add(ScenarioNameWithStoryId(quests[i].masterQuest.m_start_story_id));
						}
						if(quests[i].masterQuest.m_end_story_id > 0)
						{
							utageNames.Add(ScenarioNameWithStoryId(quests[i].masterQuest.m_end_story_id));
						}
					}
					else
					{
						if(quests[i].masterQuest.m_start_story_id > 0)
						{
							utageNames.Add(ScenarioNameWithStoryId(quests[i].masterQuest.m_start_story_id));
						}
					}
				}
			}
			
			StartScenario(string.Empty);
			
		}

		List<string> utageNames = null;
		private string ScenarioNameWithStoryId(int id)
		{
			MQuestStory mQuestStory = (MQuestStory)GlobalData.MasterData.queststoryHb[id];
			return mQuestStory.file_name;
		}
		/// <summary>
		/// Plays the first queued scenario and registers itself as the completion delegate, so each
		/// finished scenario starts the next until the queue is empty. The message argument is not
		/// used.
		/// </summary>
		private void StartScenario(string msg)
		{
			if(utageNames.Count > 0)
            {
				ScenarioController.GetInstance().delegateFunction = StartScenario;
				ScenarioController.GetInstance().LoadScenarioForScene(utageNames[0], -1); 
				utageNames.RemoveAt(0);
			}
		}
		
		// Use this for initialization
		void Start () {
                SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			ReloadData();
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
}
