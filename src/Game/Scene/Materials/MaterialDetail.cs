/*
 * Fills a detail screen for one equipment material and opens its sell screen. SetValue lets
 * BaseDetail handle the entity first. It then adds a ListItem icon under itemPanel at a fixed
 * offset, with clicks disabled, and fills the name, description and owned count labels.
 * OnSellClicked later passes the stored itemObject to a MaterialSellDetail pushed through
 * SceneController.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
	public class MaterialDetail : BaseDetail {
		
		public void Start () {
			base.Start();
		}
		
		public override void SetValue(BEBusinessEntity itemObject){
			base.SetValue(itemObject);
			GameObject itemPrefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
			// Callers must pass a BEEquipmentMaterial, because the as cast gives null for any
			// other entity and the lines below read from it.
			BEEquipmentMaterial itemMat = itemObject as BEEquipmentMaterial;
			itemPrefab.name = string.Format("materialm_{0}",itemMat.id);
			itemPrefab.transform.parent = itemPanel.transform;
			itemPrefab.transform.localScale = new Vector3(1,1,1);
			itemPrefab.transform.localPosition = new Vector3(-221.75f,128,0);
			ListItem itemComponent = itemPrefab.GetComponent<ListItem>();
			itemComponent.SetItemData(itemMat, ItemType.EquipmentMaterial,SortType.Default);
			itemComponent.ShowItemSimpleInfo();
			itemComponent.allowClick = false;
			this.itemObject = itemObject;
			txtName.text = itemMat.name;
			txtDescription.text = itemMat.description;
			txtOwnNum.text = itemMat.gainedNumber.ToString();
		}
		
		public override void OnSellClicked(GameObject button)
		{
			GameObject itemSell = gameObject.transform.FindChild("btnSell").gameObject;
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/sellDetail"));
			prefab.name = "materialSellDetail";
			MaterialSellDetail detailComponent = prefab.AddComponent<MaterialSellDetail>();
			detailComponent.SetValue(itemObject);
			detailComponent.layerCount = 2;
			Game.Scene.Common.SceneController.GetInstance().PushPrefabWithName(prefab, Game.Language.LanguageJP.MaterialSell_Tile, false);
		}
	}
}
