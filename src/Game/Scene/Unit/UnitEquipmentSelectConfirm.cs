/*
 * Confirm screen for changing one equipment slot of a character. It shows the current item next to
 * the chosen one, where null means the slot is cleared. The caller must set equipmentType,
 * currentCharacter and selectedEquipment before Start. If the chosen item is held by another
 * character, a disarm popup must be accepted first. The request then goes to tutorial data or to a
 * BELEquipmentChangingLogic component. A successful reply opens a result popup, and closing that
 * popup pops this screen and one more, then passes the character ids to the equipment change list
 * below.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Equipment;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Tutorial;

namespace Game.Scene.Unit
{
	public class UnitEquipmentSelectConfirm : MoveAble
	{
		[HideInInspector]
		public EquipmentType equipmentType;
		[HideInInspector]
		public BEPlayerCharacterInfo currentCharacter = null;
		[HideInInspector]
		public BEEquipment selectedEquipment = null;
		
		public GameObject arrow;
		public GameObject cancelButton;
		public GameObject changeButton;
		
		/// <summary>
		/// Character that held the chosen item when the screen opened; it is null when the item was
		/// unheld or no item was chosen.
		/// </summary>
		private BEPlayerCharacterInfo equipmentOriginalHoder = null;
		private void Start()
		{
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
			// The change button plays one sound when equipping and another when clearing the slot.
			if (selectedEquipment != null) {
				changeButton.GetComponent<ButtonClickEffect>().clickedCommonSound = "SE_010017";
			} else {
				changeButton.GetComponent<ButtonClickEffect>().clickedCommonSound = "SE_010018";
			}
			// InitializeSelectedEquipment must run before any click, since it sets the original
			// holder that OnChangeBtnClicked checks.
			InitializeOriginalEquipment();
			InitializeSelectedEquipment();
			AddMoveEventHandler();
			UIEventListener.Get(cancelButton).onClick = OnCancelBtnClicked;
			UIEventListener.Get(changeButton).onClick = OnChangeBtnClicked;
		}
		private void InitializeOriginalEquipment()
		{
			GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/EquipmentChangeItem"));
			instance.name = "originalEquipment";
			instance.transform.parent = gameObject.transform;
			instance.transform.localScale = new Vector3(1f,1f,1f);
			instance.transform.localPosition = new Vector3(0f,251f,0f);
			instance.GetComponent<EquipmentChangeItem>().SetCharacterAndChangeType(currentCharacter,equipmentType);
		}
		private void InitializeSelectedEquipment()
		{
			// A null selection skips the holder lookup, so clearing a slot never asks for disarm
			// confirmation.
			if(selectedEquipment != null && !selectedEquipment.noHolder)
			{
				equipmentOriginalHoder = selectedEquipment.GetHolder();
			}
			GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/EquipmentChangeItem"));
			instance.name = "selectedEquipment";
			instance.transform.parent = gameObject.transform;
			instance.transform.localScale = new Vector3(1f,1f,1f);
			instance.transform.localPosition = new Vector3(0f,-118f,0f);
			instance.GetComponent<EquipmentChangeItem>().SetChangedEquipment(selectedEquipment, currentCharacter,equipmentType);
		}
		
		private void OnCancelBtnClicked(GameObject button)
		{
			SceneController.GetInstance().PopPrefab();
		}
		/// <summary>
		/// Asks first when the item would be taken from its original holder; otherwise sends the
		/// request at once.
		/// </summary>
		public void OnChangeBtnClicked(GameObject button)
		{
			// if holder is not null, pop out a confirm change dialog
			if (equipmentOriginalHoder != null)
			{
				GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/EquipmentDisarmConfirmPopup"));
				instance.name = "confirmPopup";
				instance.GetComponent<EquipmentDisarmConfirm>().SetEquipmentChangeData(equipmentType, equipmentOriginalHoder, currentCharacter, selectedEquipment);
				instance.GetComponent<EquipmentDisarmConfirm>().clickEvent = ConfirmtPopupCallback;
				SceneController.GetInstance().PushInWindowPopup(instance);
			}
			else // Send API Equipment Change Directly
			{
				RequestEquipmentChange();
			}
		}
		
		private void ConfirmtPopupCallback()
		{
			RequestEquipmentChange();
		}
		
		private void RequestEquipmentChange()
		{
			//装备切换
			if (TutorialController.getInstance().isTutorialPlayer()) {
				// Tutorial players get their result from TutorialDataLoader and the callback at
				// once; no component is added.
				EquipmentChangeCallBack(true,TutorialDataLoader.ChangeQuipment(selectedEquipment.id, currentCharacter.id));
			} else {
				BELEquipmentChangingLogic logic = gameObject.AddComponent<BELEquipmentChangingLogic>() as BELEquipmentChangingLogic;
				logic.functionDel = EquipmentChangeCallBack;
				logic._characterId = currentCharacter.id;
				logic._isPlayer = !currentCharacter.isNPC;
				logic.equipmentType = equipmentType;
				
				// Only the id for the current slot type is set, and 0 stands for an empty slot.
				switch(equipmentType)
				{
				case EquipmentType.EquipmentWeapon:
					logic._weaponId = (selectedEquipment != null ? selectedEquipment.id : 0);
					break;
				case EquipmentType.EquipmentArmor:
					logic._armorId = (selectedEquipment != null ? selectedEquipment.id : 0);
					break;
				case EquipmentType.EquipmentAccessory:
					logic._accId = (selectedEquipment != null ? selectedEquipment.id : 0);
					break;
				}
				
				// Setting launch sends the request; EquipmentChangeCallBack receives the result.
				logic.launch = true;	
			}
		}
		
		private void EquipmentChangeCallBack(bool succeed, object obj)
		{
			// The logic component is removed after each reply so the next request adds a new one.
			// On failure nothing else happens and the screen stays open.
			BELEquipmentChangingLogic logic = gameObject.GetComponent<BELEquipmentChangingLogic>();
			if (logic != null) {
				Destroy(logic);
			}
			
			if(succeed)
			{
				BEPlayerCharacterInfo newPlayer = obj as BEPlayerCharacterInfo;
				// Marks the character's id as changed in PlayerSceneData.
				PlayerSceneData.GetInstance().playerChangedItemId = currentCharacter.id;
				
				// Non-NPC accessory changes get their own popup, and weapon changes get a weapon
				// popup when the new state has a weapon. All other cases use the general popup
				// with the slot type.
				if (equipmentType == EquipmentType.EquipmentAccessory && !newPlayer.isNPC)
				{
					GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/PlayerAccessoryChangeResultPopup"));
					instance.name = "resultPopUp";
					instance.GetComponent<PlayerAccessoryChangeResult>().SetEquipmentChangeData(currentCharacter, newPlayer);
					instance.GetComponent<PlayerAccessoryChangeResult>().clickEvent = ResultPopupCallback;
					SceneController.GetInstance().PushInWindowPopup(instance);
				}
				else if (equipmentType == EquipmentType.EquipmentWeapon && newPlayer.weapon != null)
				{
					GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/WeaponChangeResultPopup"));
					instance.name = "resultPopUp";
					instance.GetComponent<WeaponChangeResult>().SetEquipmentChangeData(currentCharacter, newPlayer);
					instance.GetComponent<WeaponChangeResult>().clickEvent = ResultPopupCallback;
					SceneController.GetInstance().PushInWindowPopup(instance);
				}
				else
				{
					GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/EquipmentChangeResultPopup"));
					instance.name = "resultPopUp";
					instance.GetComponent<EquipmentChangeResult>().equipmentType = equipmentType;
					instance.GetComponent<EquipmentChangeResult>().SetEquipmentChangeData(currentCharacter, newPlayer);
					instance.GetComponent<EquipmentChangeResult>().clickEvent = ResultPopupCallback;
					SceneController.GetInstance().PushInWindowPopup(instance);
				}
			}
		}
		
		/// <summary>
		/// Pops this screen and then one more. The object returned by the second pop must carry a
		/// UnitEquipmentChangeList, which learns that this character changed and, if set, that the
		/// original holder needs a refresh too.
		/// </summary>
		private void ResultPopupCallback()
		{
			SceneController.GetInstance().PopPrefab();
			GameObject obj = SceneController.GetInstance().PopPrefab();
			UnitEquipmentChangeList equipmentChangeList = obj.GetComponent<UnitEquipmentChangeList>();
			equipmentChangeList.changedCharacterId = currentCharacter.id;
			if (equipmentOriginalHoder != null)
			{
				equipmentChangeList.needRefreshCharacterId = equipmentOriginalHoder.id;
			}
		}
		
		public override void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
		}
		
		public override void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
		}
		
		private void ViewMoveInComplete(GameObject go)
		{
			
			if(go != this.gameObject)
			{
				return;
			}
			
		   // Turns user input back on once this screen has finished moving in.
		   SceneController.GetInstance().DisableUserInterface(false);
			
			TutorialController.isTutorialerMain(TutorialPageType.EquipmentCHangeConfirm);
		}
		
		/// <summary>
		/// Skips unsubscribing when the scene controller is already gone.
		/// </summary>
		private void OnDestroy()
		{
			// while back to title scene, SceneController instance is already destroyed.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			RemoveMoveEventHandler();
		}
	}
}
