/*
 * Shows one special quest group as a tappable list entry. SetItem stores the group, writes a
 * deadline string into the time label and applies the supplied sprite. A click plays a sound
 * effect, then either launches a request whose callback opens a hunter or boss page (category 6),
 * or builds and pushes the single-group view from the group's data. isFull, APEnough and
 * ButtonClickHandler form an AP-check-then-guest-select path; clickingQuest carries the tapped
 * object between them, and its name is parsed as an index into allQuests.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;

namespace Game.Scene.Quest
{
	public class QuestSpecialItemScript : MonoBehaviour {

		[HideInInspector]
		private BELQuestSpecialGroup item;
		public UILabel timeLabel;
		private GameObject clickingQuest;
		public UISprite background;
		private List<BEQuest> allQuests;
		/// <summary>
		/// Turns an absolute end timestamp into remaining-time text, using the largest unit whose
		/// count is at least one: days, then hours, then minutes. A timestamp of zero or less
		/// yields an empty string.
		/// </summary>
		public static string DeadlineLabelTextFromTimestampAndChangeColorScale(int timestamp,TimeUnitScale minimumScale,TimeUnitScale changeColorScale) {
			if (timestamp<=0) {
				return string.Empty;
			}
			bool isMadeBlack=false;
			Game.Api.Model.PlayerSignIn.Player player=Game.GlobalData.PlayerData.playerSignInResponseData.player;
			// Seconds left, measured against the local clock shifted by the player's stored time
			// difference. For example, timestamp 100000, local now 10000 and difference 0 give
			// 90000, so day is 1 and the day label shows 1.
			int time=timestamp-(BEPlayerInfo.GetCurrentLocalTimeStamp()-player.hp_info.timeDifference);
			MyDebug.Log("time="+time);
			int day=time/24/60/60;
			if (day>0) {
				return string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelDay,day);
			}else{
				// With a Day minimum, anything under a day rounds up to "1 day". The red format
				// applies when changeColorScale's numeric value is not above minimumScale's.
				if (minimumScale==TimeUnitScale.Day) {
					string dayString=string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelDay,1);
					return ((int)changeColorScale<=(int)minimumScale)?string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelRed,dayString):dayString;
				}
			}

			int hour=time/60/60;
			if (hour>0) {
				
				return string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelHour,hour);
			}else{
				// SetItem passes Hour for both scales, so under an hour it shows a red "1 hour"
				// and the minute branch is never reached.
				if (minimumScale==TimeUnitScale.Hour) {
					string hourString=string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelHour,1);
					return ((int)changeColorScale<=(int)minimumScale)?string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelRed,hourString):hourString;
				}
			}
			int minutes=time/60;
			if (minutes>0) {

				return string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelMinute,minutes);
			}
			string retTime=string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelMinute,1);
			// Integer division truncates, so under a minute, including already-past deadlines,
			// gives "1 minute".
			return ((int)changeColorScale<=(int)minimumScale)?string.Format(Game.Language.LanguageJP.QuestSpecialGroupTimeLabelRed,retTime):retTime;
		}

		public void SetItem(BELQuestSpecialGroup _item,Sprite img){
			item=_item;

			int timestamp=0;
			// A null end_at leaves 0, which produces an empty label.
			if (item.end_at!=null) {
				timestamp=(int)item.end_at;
			}
			timeLabel.text=DeadlineLabelTextFromTimestampAndChangeColorScale(timestamp,TimeUnitScale.Hour,TimeUnitScale.Hour);

			if (img!=null) {
				// Needs a UI2DSprite on this object; a null image keeps the existing sprite.
				this.gameObject.GetComponent<UI2DSprite>().sprite2D=img;

			}
		}

		public void Clicked(){
			CriAtomSourceCreator criAtomSourceCreater = new CriAtomSourceCreator();
			criAtomSourceCreater.CreateSE("SE_010001");
			// The request component is added to this object and starts when launch is set.
			if (item.quest_category==6) {
				BELHHTopRequestLogic hhtopRequestLogic=this.gameObject.AddComponent<BELHHTopRequestLogic>();
				hhtopRequestLogic.functionDel=BELHHTopRequestLogicCallBack;
				hhtopRequestLogic.launch=true;
			}else{
				GameObject groupView= (GameObject)Instantiate(Resources.Load("prefab/QuestSpecialSingleGroup"));
				QuestSpecialSingleGroupScript questSingleScript=groupView.GetComponent<QuestSpecialSingleGroupScript>();
				questSingleScript.stages=item.stages;
				questSingleScript.questCategory=item.quest_category;
				questSingleScript.rewardListUrl=item.reward_list_url;
				questSingleScript.questGroupId=item.quest_group_id;
				questSingleScript.isRanking=item.is_ranking;
				// The group's music names go into static battle data for the battle that follows.
				BattleData.bgm_resource_name=item.bgm_resource_name;
				BattleData.boss_bgm_resource_name=item.boss_bgm_resource_name;
				SceneController.GetInstance().PushPrefabWithName(groupView,Game.Language.LanguageJP.QuestLogTilte);
			}
		}
		/// <summary>
		/// This is the overload NGUI's onClick calls. Storing the group id lets the list screen
		/// reopen this group after a battle.
		/// </summary>
		public void Clicked(GameObject go){

			PlayerSceneData.GetInstance().specailQuestClickedItemGroupId=item.quest_group_id;
		
			Clicked();
		}
		private void BELHHTopRequestLogicCallBack(bool succeed, object obj){
			// Removes the request component added in Clicked, so the next click adds a fresh one.
			Destroy(this.gameObject.GetComponent<Game.BusinessEntities.BELHHTopRequestLogic>());
			BELHHTOPRespon model=obj as BELHHTOPRespon;
			// A non-matching response, including a failed one, does nothing; succeed is not
			// checked.
			if (model == null) {
				return;
			}
			if(model.is_hunter_quest_open){
				GameObject objectOne = Resources.Load("prefab/BossBattlePage") as GameObject;
				objectOne=Instantiate(objectOne) as GameObject;
				objectOne.name="BossBattlePage";
				SceneController.GetInstance().PushPrefabWithName(objectOne,string.Empty,true);
				BossBattlePage bossBattlePageScript=objectOne.GetComponent<BossBattlePage>();
				PlayerSceneData.GetInstance().questIsCrusade=true;
				bossBattlePageScript.Init(model);
			}else{
				GameObject objectOne = Instantiate(Resources.Load("prefab/HunterTopOutPanel")) as GameObject;
				objectOne.GetComponent<HunterTopPastPanel>().Init(0 ,model.m_hunter_quest_group_id, model.description);
				SceneController.GetInstance().PushPrefabWithName(objectOne,string.Empty,true);
				SceneController.GetInstance().HideFooter(true);
			}
		}
		/// <summary>
		/// Callback from the AP check; its arguments are ignored and the object saved by isFull is
		/// reused.
		/// </summary>
		public void APEnough(bool unlocking,object ojb){
			GameObject go=clickingQuest;
			ButtonClickHandler(go);
		}
		private void isFull(GameObject go){
			clickingQuest=go;
			// The object's name must be a numeric index into allQuests, or int.Parse throws.
			BEQuest model=allQuests[int.Parse(go.name)];
			BattleAPCheckManager.CheckCanBattleForQuest(new BattleAPCheckManager.BattleAPCheckFunctionDel(APEnough),model);
		}
		
		public void ButtonClickHandler(GameObject go){
			
			GameObject groupView = (GameObject)Instantiate(Resources.Load("prefab/QuestGuestSelect"));
			groupView.name="guestSelect";
			QuestInfoCacheManager.SetActiveQuestId(int.Parse(go.name));
			
			groupView.GetComponent<QuestGuestSelectScript>().quest=allQuests[int.Parse(go.name)];
			// The list screen reads this flag after a battle to restore the special quest view.
			PlayerSceneData.GetInstance().isQuestSpecial=true;
			SceneController.GetInstance().PushPrefabWithName(groupView,LanguageJP.QuestGuestSelect);
			
		}
	}
}
