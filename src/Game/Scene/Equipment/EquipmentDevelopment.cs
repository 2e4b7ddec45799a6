/*
 * Builds the equipment development menu and opens production lists from it. FillData adds one grid
 * tile for each non-armor equipment genre and folds every armor genre into a single tile under the
 * armor object. It shows the limited-production button only when such equipment exists. A click on
 * a tile or on that button fetches a list, gives it to a new equipmentGenerate screen and pushes
 * that screen through SceneController. Start subscribes the move-in handler, and OnDestroy removes
 * it and destroys the grid tiles that FillData created.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using System.Collections.Generic;
using Game.Language;

namespace Game.Scene.Equipment
{
		/// <summary>
		/// Equipment development.
		/// </summary>
		public class EquipmentDevelopment : MoveAble
		{
				public UIGrid grid;
				public GameObject duringLimite;
				public GameObject armor;

				bool isDuring = false;

				/// <summary>
				/// Created by FillData. It holds the grid tiles only; the armor tile is not in it,
				/// because that tile lives under the armor object.
				/// </summary>
				List<GameObject> itemList;

				/// <summary>
				/// Start this instance.
				/// </summary>
				public void Start ()
				{
						AddMoveEventHandler ();
				}

				/// <summary>
				/// Fills the data.
				/// </summary>
				public void FillData ()
				{
						SceneController.GetInstance ().SetHeaderStyle (HeaderStyle.NormalStyle);
						itemList = new List<GameObject> ();
						bool isDuring = BEEquipmentDataManager.IsExsitDuringEquipment ();
						List<BEEquipment> equipmentList = BEEquipmentDataManager.GetEquipmentToBeProducedGenre ();
						equipmentList = SortEquipmentList.SortForProduce (equipmentList);
						List<BEEquipment> armorList = new List<BEEquipment> ();
						// The limited button keeps its prefab state unless such equipment exists.
						// In that case it is activated and wired to DuringLimitedOnClicked.
						if (isDuring) {
								duringLimite.SetActive (isDuring);
								UIEventListener.Get (duringLimite).onClick = DuringLimitedOnClicked;
						}
						foreach (BEEquipment equipment in equipmentList) {
								if (equipment.equipmentType == EquipmentType.EquipmentArmor) {
										armorList.Add (equipment);
						
								} else {
										GameObject equipmentItem = (GameObject)Instantiate (Resources.Load ("prefab/equipmentDevelopmentItem"));
										equipmentItem.GetComponent<EquipmentDevelopmentItem> ().SetData (equipment);
										equipmentItem.transform.parent = grid.transform;
										equipmentItem.transform.localScale = Vector3.one;
										UIEventListener.Get (equipmentItem).onClick = ItemOnClicked;
										itemList.Add (equipmentItem);
								}
						}
						// All armor genres share one tile, which shows the first armor entry after
						// sorting. Its click lists all armor, whichever entry it shows.
						if (armorList.Count > 0) {
								GameObject equipmentItem = (GameObject)Instantiate (Resources.Load ("prefab/equipmentDevelopmentItem"));
								equipmentItem.GetComponent<EquipmentDevelopmentItem> ().SetData (armorList [0]);
								equipmentItem.transform.parent = armor.transform;
								equipmentItem.transform.localPosition = Vector3.zero;
								UIEventListener.Get (equipmentItem).onClick = ItemOnClicked;
						}
						// When the limited button is absent, the armor block's parent moves up by
						// half that button's sprite height. For example, a 100-pixel sprite lifts
						// it by 50.
						if (!isDuring) {
								int height = duringLimite.GetComponent<UISprite> ().height / 2;
								Transform trans = armor.transform.parent;
								trans.localPosition = new Vector3 (trans.localPosition.x, trans.localPosition.y + height, trans.localPosition.z);
						}

				}
			
				/// <summary>
				/// Durings the limited on clicked.
				/// </summary>
				/// <param name="button">Button.</param>
				public void DuringLimitedOnClicked (GameObject button)
				{
						GameObject equipmentGenerateObject = (GameObject)Instantiate (Resources.Load ("prefab/equipmentGenerate"));
						equipmentGenerateObject.name = "equipmentGenerateList";
						// Both lists are fetched with category 0 and the true flag. They are then
						// merged with weapons first and reordered by SortForLimitProduce before
						// EquipmentGenerate receives them.
						List<BEEquipment> weaponList = BEEquipmentDataManager.GetEquipmentToBeProducedByType (EquipmentType.EquipmentWeapon, 0, true);
						List<BEEquipment> armorList = BEEquipmentDataManager.GetEquipmentToBeProducedByType (EquipmentType.EquipmentArmor, 0, true);
						weaponList.AddRange (armorList);
						weaponList = SortLimitEquipment.SortForLimitProduce (weaponList);
						equipmentGenerateObject.GetComponent<EquipmentGenerate> ().produceList = weaponList;
						SceneController.GetInstance ().PushPrefabWithName (equipmentGenerateObject, LanguageJP.EquipmentGenerate_Title);
						SceneController.GetInstance ().SetSelectdViewVisible (false);

				}
			
				/// <summary>
				/// Items the on clicked.
				/// </summary>
				/// <param name="button">Button.</param>
				public void ItemOnClicked (GameObject button)
				{
						string title = string.Empty;
						List<BEEquipment> equipmentList = new List<BEEquipment> ();
						// The equipment stored by EquipmentDevelopmentItem.SetData decides the
						// list. Weapons are fetched by their category id and armor by category 0,
						// both with the false flag, and the title follows the type.
						EquipmentDevelopmentItem item = button.GetComponent<EquipmentDevelopmentItem> ();
						GameObject equipmentGenerateObject = (GameObject)Instantiate (Resources.Load ("prefab/equipmentGenerate"));
						equipmentGenerateObject.name = "equipmentGenerateList";
						if (item.equipment.equipmentType == EquipmentType.EquipmentWeapon) {
								equipmentList = BEEquipmentDataManager.GetEquipmentToBeProducedByType (EquipmentType.EquipmentWeapon, item.equipment.weaponCategoryId, false);
								title = LanguageJP.EquipmentWeapon_Title;
						} else {
								equipmentList = BEEquipmentDataManager.GetEquipmentToBeProducedByType (EquipmentType.EquipmentArmor, 0, false);
								title = LanguageJP.EquipmentArmor_Tittle;
						}
						equipmentGenerateObject.GetComponent<EquipmentGenerate> ().produceList = equipmentList;
						SceneController.GetInstance ().PushPrefabWithName (equipmentGenerateObject, title);
						SceneController.GetInstance ().SetSelectdViewVisible (false);
				}
			
				public void OnDestroy ()
				{
						RemoveMoveEventHandler ();
						foreach (GameObject item in itemList) {
								Destroy (item);
						}
				}

				#region implemented abstract members of MoveAble

				public override void AddMoveEventHandler ()
				{
						// RemoveMoveEventHandler undoes this subscription. A new delegate for the
						// same instance and method compares equal, so -= removes it.
						SceneController.GetInstance ().onMoveInStart += new SceneController.OnMoveInStart (ViewMoveInStart);
				}

				public override void RemoveMoveEventHandler ()
				{
						SceneController.GetInstance ().onMoveInStart -= new SceneController.OnMoveInStart (ViewMoveInStart);
				}

				public void ViewMoveInStart (GameObject go)
				{
						// onMoveInStart fires for every view pushed through SceneController, so
						// only this view's own arrival sets the shadowed background.
						if (go != gameObject) {
								return;
						}
						SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.CommonBgWithShadow);
				}
				#endregion
		}
}
