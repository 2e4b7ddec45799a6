/*
 * Shows a login-bonus reward popup. setData splits the reward list into rows of four, slides the
 * two clipped panels in, and adds one row object every 0.1 s until all rows are visible, which
 * enables OK. okBtnClickHandle then either reveals a "next reward" panel, whose animation is
 * expected to call nextShowOver, or closes the popup and calls callBack(true, gameObject). The
 * Android back button is routed to the same OK handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene;
using Game.Api;
using Holoville.HOTween;
using GlobalData = Game.GlobalData;

public class QuestresultFristRewordScript : MonoBehaviour
		{
				private List<GameObject> itemList = new List<GameObject> ();
				public BELGeneralAPILogic.FunctionDel callBack;
				public GameObject topBar;
				public GameObject bottomBar;
				public UIPanel topPanel;
				public UIPanel bottomPanel;
				public UILabel nameText;
				public GameObject nextRewordBg;
				public UISprite iconImage;
				public UILabel headLabel;
				public UILabel bottomLabel;
				public UISprite nextImage;
				public UILabel nextText;
				public GameObject nextImageBg;

				/// <summary>
				/// Text labels filled from the view_text of the first row; it needs at least as
				/// many entries as that row has rewards, up to four.
				/// </summary>
				public List<UILabel> labelList; 
				int addCount;
				/// <summary>
				/// Row count; setData overwrites the initial 6 with the real number of rows.
				/// </summary>
				int len=6;
				/// <summary>
				/// Vertical spacing between reward rows, in local units.
				/// </summary>
				int setHeight=105;
				float startY;
				bool isCanClick;
				UnityEngine.Object gachaResultGamobject;
				private List<List<LoginRewardListEntity>> spiltDataList;
				private LoginBonusEntity valueData;
				private float _timeSpan = 0.0f;
				private bool isOver=false;
				void Start ()
				{
						nextRewordBg.SetActive (false);
						AndroidPopupBackCheck sc = gameObject.AddMissingComponent<AndroidPopupBackCheck> ();
						sc.EventTriggerDleCallback = okBtnClickHandle;

				}
				void startAction ()
				{
						TweenParms parmsTop = new TweenParms ().Prop ("clipOffset", new Vector2 (0, 0));
						HOTween.To (topPanel, 0.8f, parmsTop);
						TweenParms parmsBottom = new TweenParms ().Prop ("clipOffset", new Vector2 (0, 0));
						HOTween.To (bottomPanel, 0.8f, parmsBottom);
				
				}

				/// <summary>
				/// Entry point: must run after Start and before OK is pressed, because
				/// okBtnClickHandle reads valueData.
				/// </summary>
				public void setData (LoginBonusEntity value)
				{
						headLabel.text = value.count_message;
						nameText.text = value.title;

						playeEffect ();
			
						topPanel.clipOffset = new Vector2 (680, 0);
						bottomPanel.clipOffset = new Vector2 (664, 0);
						addCount = 0;
						valueData = value;
						spiltDataListHandler ();
			
						len = spiltDataList.Count;
			
						setStartAndEndIndex ();
			
				}

				/// <summary>
				/// Builds rows of four: index counts 0 to 3, and a new row starts whenever it wraps
				/// back to 0. For example, 10 rewards give rows of 4, 4 and 2. An empty reward list
				/// gives no rows.
				/// </summary>
				private void spiltDataListHandler ()
				{
						int index = 0;
						spiltDataList = new List<List<LoginRewardListEntity>> ();
						for (int i = 0; i < valueData.reward_list.Count; i++) {
								List<LoginRewardListEntity> tmpList;
								if (index == 0) {
										tmpList = new List<LoginRewardListEntity> ();
										spiltDataList.Add (tmpList);
								} else {
										tmpList = spiltDataList [(int)Mathf.Floor (i / 4)];
								}
					
					
								tmpList.Add (valueData.reward_list [i]);
								index++;
								if (index == 4) {
										index = 0;
								}
						}
				}

				/// <summary>
				/// Clears any rows and labels from an earlier call, resets the panels off-screen
				/// and starts their 0.8 s slide to offset zero. It then creates the rows without
				/// waiting for the slide to finish.
				/// </summary>
				private void setStartAndEndIndex ()
				{
			
						cleanItemList ();
						cleanLabel ();
						topPanel.clipOffset = new Vector2 (680, 0);
						bottomPanel.clipOffset = new Vector2 (664, 0);
						startAction ();
			
						topMoveCompletedHandle ();
				}

				void playeEffect ()
				{
						EffectManager.Instance.InstantiateEffect ("efyui_3009", new Vector3 (0, 0, -300), Vector3.one, gameObject.transform,
			                                          delegate(GameObject ef) {
								BattleSceneUtil.ChangeLayerRecursively (ef.transform, LayerMask.NameToLayer ("effect"));
						});
				}
				//顶部移入结束
				private void topMoveCompletedHandle ()
				{
			
			
						MyDebug.Log ("topMoveCompletedHandle");
			
						// Each row object is created inactive; insertToStage parents and shows
						// them one at a time.
						startY = len * setHeight / 2 - 62;
			
						for (int i = 0; i < spiltDataList.Count; i++) {
										GameObject un = (GameObject)Instantiate (Resources.Load ("prefab/QuestResultFristRewordItem"));
				
										un.GetComponent<QuestResultFristRewordItemScript> ().setDataList (spiltDataList [i]);
										un.SetActive (false);
										itemList.Add (un);
						}
				
						Invoke ("insertToStage", 0.2f);
				}
		
				private void cleanItemList ()
				{
						while (itemList.Count > 0) {
								GameObject temp = itemList [0];
								itemList.RemoveAt (0);
								if (temp != null) {
										Destroy (temp);
								}
						}
				
						addCount = 0;
				}
				//动画进行中
				private void insertToStage ()
				{
					
						if(addCount<itemList.Count)
						{
								GameObject go = itemList [addCount];
								go.transform.parent = gameObject.transform;
								go.transform.localScale = Vector3.one;
								go.transform.localPosition = new Vector3 (60f, 170f - addCount * setHeight, 0f);
								go.SetActive (true);
								addCount++;
								for (int a=0; a<spiltDataList[0].Count; a++) {
										labelList [a].text = spiltDataList [0] [a].view_text;
								}
								if (addCount < itemList.Count) {
										Invoke ("insertToStage", 0.1f);
								} else {
										// OK is accepted only once all rows are shown.
										isCanClick = true;
								}
						} else {
								isCanClick = true;
						}
				
				}
				/// <summary>
				/// First accepted press: if a pickup image or message exists, it plays a sound,
				/// shows the next-reward panel and waits; otherwise it sets isOver and closes
				/// immediately. After nextShowOver has set isOver, a later press closes the popup
				/// and calls callBack. Presses while rows are still appearing do nothing.
				/// </summary>
				public void okBtnClickHandle ()
				{
					
						
						if (isCanClick) {
								isCanClick = false;
							//如果有了下一个报酬
								if ((valueData.pickup_image_resource_name != null && valueData.pickup_image_resource_name != string.Empty) ||
									(valueData.pickup_reward_message != null && valueData.pickup_reward_message != string.Empty)) {
										( new CriAtomSourceCreator ()).CreateSE ("SE_010048");
										nextRewordBg.SetActive (true);
										return;
								} else {
										isOver = true;	

								}
			
						}
						if (isOver) {
						isOver=false;
				
						SceneController.GetInstance().ClosePopup(false);
						if (callBack != null) {
								callBack(true, this.gameObject);
						}
						}
				}
				
		
				/// <summary>
				/// Type 9 uses the character atlas with a "_thum" suffix on the sprite name; every
				/// other type uses the contents atlas with the name unchanged. It sets isOver, so
				/// the next OK press closes the popup.
				/// </summary>
				public void nextShowOver ()
				{
						if (valueData.pickup_reward_type == 9) {
								nextImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
								nextImage.spriteName = valueData.pickup_image_resource_name + "_thum";
						} else {
								nextImage.atlas = SceneCommon.CONTENTS_ATLAS;
								nextImage.spriteName = valueData.pickup_image_resource_name;
				
						}
						if (valueData.pickup_reward_message != null) {
								nextText.text = changeString (valueData.pickup_reward_message);
						}
						nextImage.enabled = true;
						nextText.enabled = true;
						nextImageBg.SetActive (true);
						isOver = true;
			
				}
		/// <summary>
		/// Turns each literal backslash-n sequence in the message into a real line break; an empty
		/// message stays empty.
		/// </summary>
		private string changeString (string value)
				{
						string str = string.Empty;
						if (value != string.Empty) {
								str = value.Replace ("\\n", "\n");
						}

						return str;		
				}

				void cleanLabel ()
				{
						for (int i=0; i<labelList.Count; i++) {
								labelList [i].text = string.Empty;
						}
				}
				void Update ()
				{
						_timeSpan += Time.deltaTime;
						if (Input.GetKeyDown (KeyCode.Escape) && _timeSpan >= 0.2f) {
								if (GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear && SceneController.GetInstance().CheckHasPopup()) {
										
								}
						}
				}

		}
