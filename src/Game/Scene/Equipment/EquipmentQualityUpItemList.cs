/*
 * Builds a grid of quality-up item cells from itemList, loading all quality level-up items when
 * none was assigned before Start. RefreshList destroys the cells it built earlier, then
 * instantiates one cell per item and passes each one the up, forge and maxItemOnly settings. With
 * needRemoveButton it adds a leading cell given null. noItemPanel shows when there are no items,
 * and OnDestroy destroys the cells.
 */
namespace Game.Scene.Equipment
{
	using Game.BusinessEntities;
	using Game.Scene.Common;
	using System.Collections.Generic;
	using UnityEngine;

	public class EquipmentQualityUpItemList : MonoBehaviour
	{
		// List of items
		public List<BEEquipmentItem> itemList;
		public GameObject noItemPanel;
		[HideInInspector]
		public EquipmentQualityUp up;
		[HideInInspector]
		public EquipmentGenerateEnhance forge;
		public bool needRemoveButton;
		[HideInInspector]
		public bool maxItemOnly;
		// List of gameobject attached
		private List<GameObject> gameObjects;

		public void Start()
		{
			if (itemList == null)
			{
				itemList = BEItemManager.GetAllQualityLevelUpItems(true);
			}

			RefreshList();
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
		}

		public void RefreshList()
		{
			// Clearing first keeps repeated calls from stacking duplicate cells.
			if (gameObjects != null)
			{
				if (gameObjects.Count > 0)
				{
					for (int i = 0; i < gameObjects.Count; i++)
					{
						GameObject gameObject = gameObjects[i];
						Destroy(gameObject);
					}

					gameObjects.Clear();
				}
			}
			else
			{
				gameObjects = new List<GameObject>();
			}

			// The grid is looked up by name across the whole scene on every refresh.
			GameObject grid = GameObject.Find("grid");
			if (needRemoveButton)
			{
				if (itemList != null && itemList.Count > 0)
				{
					// Runs Count+1 times: index 0 gets null and index j gets item j-1, so 3 items
					// give cells equipment_0 to equipment_3; an empty list creates no cells, not
					// even the null one.
					for (int j = 0; j <= itemList.Count; j++)
					{
						BEEquipmentItem itemOrRemove = (j != 0) ? itemList[j - 1] : null;
						GameObject cell = (GameObject)Instantiate(Resources.Load("prefab/QualityUpItemCell"));
						cell.name = string.Format("equipment_{0}", j);
						cell.transform.parent = grid.transform;
						cell.transform.localScale = new Vector3(1f, 1f, 1f);
						cell.transform.localPosition = new Vector3(0f, 0f, 0f);
						QualityUpItemCellScript cellScript = cell.GetComponent<QualityUpItemCellScript>();
						cellScript.qualityUp = up;
						cellScript.forge = forge;
						cellScript.maxItemOnly = maxItemOnly;
						cellScript.SetItem(itemOrRemove);
						gameObjects.Add(cell);
					}

					// Tells UIGrid to lay out the new cells, since each was placed at the origin.
					grid.GetComponent<UIGrid>().repositionNow = true;
					noItemPanel.SetActive(false);
				}
				else
				{
					noItemPanel.SetActive(true);
				}
			}
			else if (itemList != null && itemList.Count > 0)
			{
				for (int k = 0; k < itemList.Count; k++)
				{
					BEEquipmentItem item = itemList[k];
					GameObject cell = (GameObject)Instantiate(Resources.Load("prefab/QualityUpItemCell"));
					cell.name = string.Format("equipment_{0}", k);
					cell.transform.parent = grid.transform;
					cell.transform.localScale = new Vector3(1f, 1f, 1f);
					cell.transform.localPosition = new Vector3(0f, 0f, 0f);
					QualityUpItemCellScript cellScript = cell.GetComponent<QualityUpItemCellScript>();
					cellScript.qualityUp = up;
					cellScript.forge = forge;
					cellScript.maxItemOnly = maxItemOnly;
					cellScript.SetItem(item);
					gameObjects.Add(cell);
				}

				grid.GetComponent<UIGrid>().repositionNow = true;
				noItemPanel.SetActive(false);
			}
			else
			{
				noItemPanel.SetActive(true);
			}
		}

		private void OnDestroy()
		{
			if (gameObjects != null && gameObjects.Count > 0)
			{
				for (int i = 0; i < gameObjects.Count; i++)
				{
					GameObject gameObject = gameObjects[i];
					Destroy(gameObject);
				}

				gameObjects.Clear();
			}
		}
	}

}
