/*
 * Shows the stage clear popup created by QuestResultMain. Start almost hides the image; startShow
 * plays the clear effect on the popup layer and then allows the Next button. A Next tap destroys
 * the effect and, in hideComplete, calls the owner's callback and offers a friend request for a
 * guest who is not yet a friend. Otherwise it continues to the optional map-strategy effect and
 * the quest scenario, whose completion handler resets the result state and the header and footer.
 */
using Game.Scene.Common;
using Game.Scene.Quest;
using UnityEngine;
using System;
using Game.BusinessEntities;

namespace Game.Scene.QuestResult
{
	public class QuestResultStageClear : MonoBehaviour
	{
		public UI2DSprite image;
		private GameObject clearEffectObj;
		
		public BELGeneralAPILogic.FunctionDel callBack;
		
		private bool canNext = false;	
		
		#region 効果
		private void Start () {
			image.alpha = 0.01f;
		}
		
		private void Update () {
			
		}
		
		/// <summary>
		/// The effect is created asynchronously; canNext becomes true only inside its callback, so
		/// taps before it appears are ignored.
		/// </summary>
		public void startShow()
		{
			EffectManager.Instance.InstantiateEffect("efyui_3005",Vector3.zero,Vector3.one,this.transform, ef =>
				{
					//新規特效，不是重複使用，必須要在Add特效類型之後Destroy，否則GameObject不會被回收
					clearEffectObj = ef;
					BattleSceneUtil.ChangeLayerRecursively(clearEffectObj.transform, LayerMask.NameToLayer("popup"));
					showComplete();
				});
		}
		
		private void showComplete()
		{
			canNext = true;
		}
		
		/// <summary>
		/// The callback runs first, and FriendRequestPopup is called before Destroy; Unity destroys
		/// objects at the end of the frame, so the rest of this method still runs. Unused assets
		/// are then unloaded and a garbage collection is forced.
		/// </summary>
		private void hideComplete()
		{
			if(callBack != null)
			{
				callBack(true,null);
			}
			FriendRequestPopup();
			Destroy(this.gameObject);
			Destroy(this);
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		
		public void onNextBtnClick()
		{
			if(canNext)
			{
				Destroy(clearEffectObj);
				hideComplete();
			}
		}
		
		public void CheckMapStrategy()
		{
			if(PlayerSceneData.GetInstance().isMapStrategy)
			{
				// Clearing the flag means the map-strategy effect plays only once; tapping it
				// starts the same scenario load as the else branch.
				PlayerSceneData.GetInstance().isMapStrategy = false;
	
				EffectManager.Instance.InstantiateEffect("efyui_3023", new Vector3(0, 36, 0), Vector3.one, GameObject.Find("coreContainer").transform,
					(GameObject x) =>
					{
						Utils.SetGameObjLayer(x.transform, 12);
						GameObject go = Utils.CreateGameObjectClickClose(() =>
							{
								Destroy(x);
								
								//シナリオステージを読む
								Game.Scenario.ScenarioController.GetInstance().delegateFunction = ScenarioCompleteHandler;
								Game.Scenario.ScenarioController.GetInstance().LoadScenarioForQuest(false);
							});
					});
			}else
			{
				//シナリオステージを読む
				Game.Scenario.ScenarioController.GetInstance().delegateFunction = ScenarioCompleteHandler; 
				Game.Scenario.ScenarioController.GetInstance().LoadScenarioForQuest(false);
			}
		}
		
		public void FriendRequestPopup()
		{
			var info = BattleEnemyDropManager.battleGuest;
			
			// A guest who is already a friend goes straight to the map-strategy check; otherwise
			// the friend popup is pushed and CheckMapStrategy is not called from here.
			if(!info.isFriend)
			{
				GameObject panel = (GameObject)Instantiate(Resources.Load("prefab/QuestResultFriendPopup"));
				panel.name = "friendPopup";
				panel.GetComponent<QuestResultFriend>().SetFriendInfo(info);
				SceneController.GetInstance().PushPrefabWithName(panel,Game.Language.LanguageJP.QuestPartyItemSelect,false);
			}else
			{
				CheckMapStrategy();
			}
		}
		
		void ScenarioCompleteHandler(string str)
		{
			// Marks the quest result as finished, removes one pushed prefab and resets the popup
			// background to alpha 0 on layer 9.
			BattleEnemyDropManager.isInQuestResult = false;
			
			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().DeselectAllFooterTab();
			
			if (SceneController.GetInstance().popupBg != null)
			{
				SceneController.GetInstance().popupBg.layer = 9;
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0f;
			}
			
			HunterTopPastPanel panel = FindObjectOfType(typeof(HunterTopPastPanel)) as HunterTopPastPanel;
			// The header and footer are adjusted only when a HunterTopPastPanel exists in the
			// scene.
			if (panel != null)
			{
				SceneController.GetInstance().HideHeaderAndFooter(false);
				SceneController.GetInstance().HideFooter(true);
				SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
			}
		}
		#endregion
	}
}
