/*
 * Shows the guest players that can be picked for a quest and hands the chosen one to the
 * party-item selection step. Start fetches the guest list, spawns one QuestGuestSelectItem row per
 * entry stacked under grid, and hooks click and press handlers on each row. A click copies the
 * row's friendInfo plus this script's quest and stage into a new QuestPartyItemSelect view. Those
 * values are read at click time, so assignments made after Start are the ones passed on. The
 * move-in handlers adjust header and background and may advance the tutorial; OnDestroy
 * unregisters them.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Scene.Unit;
using System.Collections.Generic;

namespace Game.Scene.Quest
{
		public class QuestGuestSelectScript : MoveAble
		{
				/// <summary>
				/// Parent of the rows. Its GALDETRAGrid receives the complete row list at the end
				/// of Start.
				/// </summary>
				public GameObject grid;

				/// <summary>
				/// Overwritten in Start with the guest list, so any inspector value is discarded.
				/// </summary>
				public List<BEFriendInfo> friendList;

				public BEQuest quest;

				/// <summary>
				/// isPressing, beginTime, mousePosition and pressedGo are written by ButtonPressed
				/// on every press and release.
				/// </summary>
				bool isPressing;

				float beginTime;

				Vector3 mousePosition;

				GameObject pressedGo;

				List<GameObject> itemList;

				/// <summary>
				/// Hidden in the inspector, and passed on to QuestPartyItemSelectScript on click.
				/// </summary>
				[HideInInspector]
				public BELQuestSpecialStage stage;

				public void Start ()
				{
						// Subscribes to SceneController move events. OnDestroy removes them again.
						AddMoveEventHandler ();
						isPressing = false;
						mousePosition = Vector3.zero;
						friendList = BEPlayerInfoManager.GetGuestPlayerList ();
						itemList = new List<GameObject>();
						// Row i is placed at y = -170*i and named with its index. For example, i =
						// 2 gives QuestGuestSelectItem2 at y = -340.
						for (byte i = 0; i < friendList.Count; i++) {
								string name = string.Format("QuestGuestSelectItem{0}", i);
								GameObject item = InstantiateUtil.InstantiateObject(name,"prefab/QuestGuestSelectItem"
										,new Vector3(0,-i * 170,0)
										,Vector3.one
										,grid.transform
										,false);
								// Filled right after instantiation, before any handler is
								// attached.
								item.GetComponent<QuestGuestSelectItem> ().SetFriendInfo (friendList [i]);
								// Uses += so these handlers are added to the row's listeners
								// rather than replacing them.
								UIEventListener.Get (item).onClick += ButtonClickHandler;
								UIEventListener.Get (item).onPress += ButtonPressed;
								itemList.Add(item);
						}
						// Assigned after all rows exist, so the grid receives the full list.
						grid.GetComponent<GALDETRAGrid> ().MChildren = itemList;
				}

				/// <summary>
				/// go is the clicked row, and its QuestGuestSelectItem supplies the chosen guest.
				/// </summary>
				public void ButtonClickHandler (GameObject go)
				{

						new CriAtomSourceCreator ().CreateSE ("SE_010001");
						// The view is parented under the object named coreContainer, which is
						// looked up by name at click time.
						GameObject prefab = InstantiateUtil.InstantiateObject ("QuestPartyItemSelect",
								          "prefab/QuestPartyItemSelect"
								        ,Vector3.zero
								        ,Vector3.one
								        ,GameObject.Find ("coreContainer").transform
										,false);
						prefab.GetComponent<QuestPartyItemSelectScript> ().friendInfo = go.GetComponent<QuestGuestSelectItem> ().friendInfo;
						prefab.GetComponent<QuestPartyItemSelectScript>().quest = quest;
						prefab.GetComponent<QuestPartyItemSelectScript> ().stage = stage;


						// The guest is also stored in the static
						// BattleEnemyDropManager.battleGuest, separately from the pushed view.
						BattleEnemyDropManager.battleGuest = go.GetComponent<QuestGuestSelectItem> ().friendInfo;
						SceneController.GetInstance().PushPrefabWithName (prefab, LanguageJP.QuestPartyItemSelect);
				}

				/// <summary>
				/// status true (press) records the row, pointer position and Time.time. status
				/// false (release) clears the row and pressing flag but still records the pointer
				/// position.
				/// </summary>
				public void ButtonPressed (GameObject go, bool status)
				{
						
						if (status) {
								pressedGo = go;
								mousePosition = Input.mousePosition;
								beginTime = Time.time;
								isPressing = true;
						} else {

								pressedGo = null;
								mousePosition = Input.mousePosition;
								isPressing = false;
						}

				}

				/// <summary>
				/// Pushes a UnitDetail for the row's main character with the default detail flags.
				/// The row's own face tap sets the friend flags instead.
				/// </summary>
				private void ButtonLongPressed (GameObject go)
				{		
						BEFriendInfo info = go.GetComponent<QuestGuestSelectItem> ().friendInfo;
						GameObject prefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/UnitDetail"));
						prefab.name = "UnitDetail";
						UnitDetail script = prefab.GetComponent <UnitDetail>();
						script.SetCharacter (info.mainCharacter);
						SceneController.GetInstance ().PushPrefabWithName (prefab, LanguageJP.UnitDetail_Tile);
				}

				void Update ()
				{
			
				}

#region MoveAble

				public override void AddMoveEventHandler ()
				{
						SceneController.GetInstance ().onMoveInStart += ViewMoveInStart;
						SceneController.GetInstance ().onMoveInComplete += ViewMoveInComplete;
				}
				
				public override void RemoveMoveEventHandler ()
				{
						SceneController.GetInstance ().onMoveInStart -= ViewMoveInStart;
						SceneController.GetInstance ().onMoveInComplete -= ViewMoveInComplete;
				}

				/// <summary>
				/// Ignores events for other views. Header and background change only when the last
				/// presenting UI carries a QuestGuestSelectScript. ArcStyle is set and then
				/// immediately NormalStyle, so NormalStyle is what remains.
				/// </summary>
				public void ViewMoveInStart (GameObject go)
				{
						if (go != this.gameObject) {
								return;
						}				
						GameObject parent = SceneController.GetInstance().LastPresentingUI ();
						QuestGuestSelectScript script = parent.GetComponent<QuestGuestSelectScript>();
						if (script!=null) {
								SceneController.GetInstance().SetHeaderStyle (HeaderStyle.ArcStyle);
								SceneController.GetInstance().SetHeaderStyle (HeaderStyle.NormalStyle);
								SceneController.GetInstance().SetMainBackgroundImageType (MainBackGroundImageType.CommonBgWithRotate);
						}

				}
		
				public void ViewMoveInComplete (GameObject go)
				{
						if (go != this.gameObject) {
								return;
						}				
						// The tutorial continues with the Quest page only when it is at page Q0060
						// and the quest is not a special one.
						if (TutorialController.getInstance ().currentPage == "Q0060") {
								if (!PlayerSceneData.GetInstance ().questIsInSpecial) {
										TutorialController.TutorialSecond (TutorialSecondPageType.Quest);
								}
						}
				}
#endregion

				private void OnDestroy()
				{
						// When SceneController.sharedInstance is already null, unsubscribing is
						// skipped, so teardown does not go through GetInstance.
						if (SceneController.sharedInstance == null) {
								return;
						}
						RemoveMoveEventHandler ();
				}
		}
}
