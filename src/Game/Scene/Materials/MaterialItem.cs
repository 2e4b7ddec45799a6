/*
 * Shows one material row and opens its sell screen. SetItemData stores the material and list type,
 * fills the labels and adds a ListItem icon that cannot be clicked. OnClicked plays a sound
 * effect. Unless the list is ForReadOnly, it then opens a MaterialSellDetail for the material
 * looked up by id. A sale reported by that detail is passed on through OnSellComplete with its
 * master id.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
	public class MaterialItem : MonoBehaviour {
		
		public UILabel	txtName;
		public UILabel	txtDescription;
		public UILabel	txtItemCount;
		public GameObject flag;
		public GameObject background;
		public GameObject itemSeparator;
		
		public BEEquipmentMaterial materialItem;
		
		private MaterialsList.Enum_ListType listType;
		[HideInInspector]
		public bool isFirstLaunch;
		
		/// <summary>
		/// With a null material, only the background and flag are activated, and the labels and
		/// icon are left as they were.
		/// </summary>
		public void SetItemData(BEEquipmentMaterial materialItem, MaterialsList.Enum_ListType listType) {
			
			this.materialItem = materialItem;
			this.listType = listType;
			
			background.SetActive(true);
			flag.SetActive(true);
			if (materialItem != null) {
				
				txtName.GetComponent<UILabel>().text = materialItem.name;
				txtDescription.GetComponent<UILabel>().text = materialItem.description;
				txtItemCount.GetComponent<UILabel>().text = materialItem.gainedNumber.ToString();
				
				// Each call adds a new icon child, and none is removed here.
				GameObject itemPrefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
				itemPrefab.name = "material";
				itemPrefab.transform.parent = transform;
				itemPrefab.transform.localScale = new Vector3(1,1,1);
				itemPrefab.transform.localPosition = new Vector3(-222.0f,-8.0f,0.0f);
				ListItem itemComponent = itemPrefab.GetComponent<ListItem>();
				ItemType contentType = ItemType.EquipmentMaterial;
				itemComponent.SetItemData(materialItem, contentType, SortType.Default);
				itemComponent.ShowItemSimpleInfo();
				
				itemComponent.isSelected = false;
				itemComponent.allowClick = false;
				// The icon's own collider is turned off, so clicks on this row do not reach the
				// icon.
				itemComponent.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		
		public void OnItemClick(ListItem item) {
			if(isFirstLaunch)
				return;
			OnClicked();
		}
		
		public void OnClicked() {
			new CriAtomSourceCreator().CreateSE("SE_010001");
			if (listType == MaterialsList.Enum_ListType.ForReadOnly) {
				return;
			}
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/sellDetail"));
			prefab.name = "materialSellDetail";
			MaterialSellDetail sellDetail = prefab.AddComponent<MaterialSellDetail>();
			int materialId = materialItem.id;
			MyDebug.Log("materialId:"+materialId);
			// The sell screen gets the material looked up by id through BEItemManager, not the
			// object stored on this row.
			BEEquipmentMaterial material = BEItemManager.GetMaterialOfId(materialId);
			sellDetail.SetValue(material);
			// The relay is wired only if a listener is already attached when the row is clicked. A
			// listener added later gets nothing from a sale started by that click.
			if (OnSellComplete != null) {
				sellDetail.OnSellComplete = OnSellCompleteCallBack;
			}
			MyDebug.Log("material.gainedNumber:"+material.gainedNumber);

			Game.Scene.Common.SceneController.GetInstance().PushPrefabWithName (prefab, Game.Language.LanguageJP.MaterialSell_Tile, false);
		}
		
		public void OnSellCompleteCallBack(int masterId) {
			if (OnSellComplete != null) {
				OnSellComplete(masterId);
			}
		}
		
		[HideInInspector]
		public OnSellCompleteCallback OnSellComplete;
		public delegate void OnSellCompleteCallback(int mastId);
	}
}
