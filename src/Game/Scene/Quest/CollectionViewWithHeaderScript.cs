/*
 * Drives a scrollable header/cell list. On Start it finds the grid and scroll view by object name,
 * builds the layout through ReloadData, and hooks the panel's clip movement. ReloadData sizes
 * headers to the panel width, pushes cell sizes and pinsHeader to the grid, destroys the previous
 * cell objects, and lets the grid reparent and lay out the new ones. When pinsHeader is on, each
 * scroll moves header cells to follow the top of the view, within the bounds the grid recorded in
 * offset1 and offset2. It also checks for a quest result after a battle and shows the result
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Equipment;

namespace Game.Scene.Quest
{
	public class CollectionViewWithHeaderScript : MonoBehaviour {

		public bool pinsHeader = false;
		public List<CollectionViewWithHeaderGridCellEntity> entities;
		public float cellWidth = 120;
		public float cellHeight = 120;
		
		public float headerHeight = 120;
		/// <summary>
		/// -1 means not yet captured; Start records the scroll view's starting y only once.
		/// </summary>
		private float initialScrollViewY = -1;
		
		private CollectionViewWithHeaderGrid theGrid;
		private GameObject theScrollView;
		
		/// <summary>
		/// Cell objects returned by the grid, destroyed on the next ReloadData.
		/// </summary>
		private List<GameObject> gameObjects ;
		private float previousScollViewY;
		
		
		/// <summary>
		/// Used when no entities are assigned: fills entities with 5 headers of 7 cells each from
		/// the QualityUpItemCell prefab, with headers given the panel width and headerHeight.
		/// </summary>
		private void ProduceFakeTestData()
		{
			entities = new List<CollectionViewWithHeaderGridCellEntity>();
			for(int i = 0; i < 5; i++)
			{
				CollectionViewWithHeaderGridCellEntity entity = new CollectionViewWithHeaderGridCellEntity();
				entity.cell = (GameObject)Object.Instantiate (Resources.Load("prefab/QualityUpItemCell"));
				entity.cell.GetComponent<QualityUpItemCellScript>().SetItem(null);
				entity.subCellEntities = new List<CollectionViewWithHeaderGridCellEntity>();
				entity.cellWidth = theScrollView.GetComponent<UIPanel>().width;
				entity.cellHeight = headerHeight;
				
				for(int j = 0; j < 7; j++)
				{
					CollectionViewWithHeaderGridCellEntity entity2 = new CollectionViewWithHeaderGridCellEntity();
					entity2.cell = (GameObject)Object.Instantiate (Resources.Load("prefab/QualityUpItemCell"));
					BEEquipmentItem equipmentItem2 = new BEEquipmentItem();
					entity2.cell.GetComponent<QualityUpItemCellScript>().SetItem(equipmentItem2);
					entity.subCellEntities.Add(entity2);				
				}
				
				entities.Add(entity);
			}
			
		}
		
		public void ReloadData()
		{
			if(entities == null)
			{
				ProduceFakeTestData();
			}
			else
			{
				foreach(CollectionViewWithHeaderGridCellEntity entity in entities)
				{
					// Headers span the panel's width and use headerHeight; child cells keep their
					// own size or the grid defaults.
					entity.cellWidth = theScrollView.GetComponent<UIPanel>().width;
					entity.cellHeight = headerHeight;
				}
			}
			
			this.theGrid.cellWidth = cellWidth;
			this.theGrid.cellHeight = cellHeight;
			this.theGrid.pinsHeader = pinsHeader;


			if(gameObjects != null)
			{
				if(gameObjects.Count > 0)
				{
					// Old cells are destroyed before SetCellEntities reparents the new ones.
					for(int i = 0; i < gameObjects.Count; i++)
					{
						GameObject item = gameObjects[i];
						UnityEngine.Object.Destroy(item);
					}
					gameObjects.Clear();
				} 
			}
			else {
				gameObjects = new List<GameObject>();
			}
			
			gameObjects = theGrid.SetCellEntities(entities);
			this.theGrid.Reposition();
		
		}
		
		// Use this for initialization
		void Start () {
			GameObject gameObject1 = GameObject.Find("grid");
			theGrid = gameObject1.GetComponent<CollectionViewWithHeaderGrid>();
			theScrollView = GameObject.Find("scrollView");

			if(initialScrollViewY == -1) 
				initialScrollViewY = theScrollView.transform.localPosition.y;
			
			ReloadData();
			
            // Hooked after ReloadData so that scrolling drives header pinning.
            theScrollView.GetComponent<UIPanel>().onClipMove = OnUIPanelMove;
		}

		
		public void CheckForQuestResult()
		{
			if(PlayerSceneData.GetInstance().isBattleFinishing)
			{
				// The flag is cleared first so the check runs once per finished battle; both
				// branches remove the loading view.
				PlayerSceneData.GetInstance().isBattleFinishing = false;
				if(BattleEnemyDropManager.isWin && !BattleEnemyDropManager.isUsingLocalBattleData)
				{
					BattleEnemyDropManager.isWin = false;
					ShowQuestResult();
					Main.sharedMain.RemoveLoadingView();
					Scene.Common.SceneController.GetInstance().HideHeaderAndFooter(true);
				}
				else{
					Scene.Common.SceneController.GetInstance().DeselectAllFooterTab();
					Main.sharedMain.RemoveLoadingView();
					Scene.Common.SceneController.GetInstance().HideHeaderAndFooter(false);
				}
				
			}
		}
		
		public static void ShowQuestResult()
		{
			MyDebug.Log ("CollectionViewWithHeaderScript");
			GameObject questResult = (GameObject)MonoBehaviour.Instantiate(Resources.Load("prefab/QuestResultUnitGrowth"));
			questResult.name = "questResult";
			Game.Scene.Common.SceneController.GetInstance().PushPrefabWithName(questResult, Game.Language.LanguageJP.QuestPartyItemSelect, true);
			Scene.Common.SceneController.GetInstance().onLightUpFinished = null;
			Game.Scene.Common.SceneController.GetInstance().LightUpTheScene(); 
		}
		int time;
		
		void Update()
		{
			time++;
			// On the third frame, the scroll view is snapped back to zero clip offset and zero
			// position.
			if(time == 3)
			{
				theScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
				theScrollView.transform.localPosition = new Vector3(0, 0, 0);
			}
		}
		
		public void OnUIPanelMove(UIPanel panel)
		{
			previousScollViewY = panel.clipOffset.y;
			
			OnScroll(previousScollViewY);
		}

		void OnScroll(float verticalOffset)
		{
			if(pinsHeader)
				UpdateHeaderPosition(verticalOffset + 7);
		}
		
		void UpdateHeaderPosition(float verticalOffset)
		{
			// Each header's y follows the scroll offset but is kept no higher than its own slot
			// (offset1). While topY <= 0, it is also kept no lower than topY, the next header's y
			// plus this header's height. Example: offset1 0, offset2 -600 and height 120 give topY
			// -480; offset -300 puts the header at -300, and offset -550 puts it at -480. A last
			// header keeps offset2 at 0 on a fresh entity, so its topY is positive and the lower
			// bound is skipped.
			foreach(CollectionViewWithHeaderGridCellEntity entity in entities)
			{
				Vector3 translateValue = entity.cell.transform.localPosition;
				translateValue.y = verticalOffset;	
				
				float topY = entity.offset2 + (entity.cellHeight == 0 ? theGrid.cellHeight : entity.cellHeight);
				
				if(translateValue.y > entity.offset1)
				{
					translateValue.y = entity.offset1;
				}
				else if (translateValue.y < topY && topY <= 0)
				{
					translateValue.y = topY;
				}
				
				// Logs positions for the header whose slot is at y 0.
				if(entity.offset1 == 0)
				{
					MyDebug.Log ("verOff:" + verticalOffset); 
					MyDebug.Log ("headerY:" + translateValue.y +"of:" + topY + " init:" + initialScrollViewY);
					
				}
				
				entity.cell.transform.localPosition = translateValue;
			}
		}
	}
}
