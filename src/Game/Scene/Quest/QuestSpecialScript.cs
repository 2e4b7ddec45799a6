/*
 * Special quest list screen. Start sets the special-quest flag, publishes itself in sharedScript,
 * subscribes to scene move events and requests the group list. RequestCallBack or Refresh stores
 * the groups, and ReloadData destroys the old entries and loads each unique image.
 * LoadCompleteHandler builds one entry per group and, after a special battle, reopens the group
 * clicked earlier. If that group is no longer listed, it finishes the post-battle flow instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using System.IO;
using Game.BusinessEntities;
namespace Game.Scene.Quest
{	
	public class QuestSpecialScript : MonoBehaviour {
		public static QuestSpecialScript sharedScript=null;
		public UIGrid theGrid;
		List<BELQuestSpecialGroup> specialItems;
		List<GameObject> gameObjects;
		
		public UIScrollView scrollView;
		Texture textureImg;
		/// <summary>
		/// Old entries are destroyed before a reload, so only one set of entries exists at a time.
		/// </summary>
		private void ReloadData(){
			if (gameObjects==null) {
				gameObjects=new List<GameObject>();
			}else{
				foreach (GameObject gameobject in gameObjects) {


					Destroy(gameobject);

				}
				gameObjects.Clear();
			}
			if (specialItems!=null) {
				List<string> allNames=new List<string>();
				for (int i=0;i<specialItems.Count;i++) {
					// The image key is the file name without its last extension: "a.png" gives
					// "a". A name without a dot makes Remove throw.
					string name=specialItems[i].field_image_name.Remove( specialItems[i].field_image_name.LastIndexOf("."));
					if (!allNames.Contains(name)) {
						allNames.Add(name);
					}
				}
				this.gameObject.SetActive(true);
				// A new loader component is added on each reload.
				ImageDataLoader loader=this.gameObject.AddComponent<ImageDataLoader>();
				loader.sendLoadComplete+=LoadCompleteHandler;
				loader.SetImageNameList(allNames,"special_quest/special_quest");
				loader.Load();
			}
		}
		private void LoadCompleteHandler(ImageDataLoader loader,Dictionary<string,Texture> spriteList){
			// This stays true only when no listed group matches the group id stored at click time.
			bool hasPopBattlePage=true;
			int specialItemsCount=specialItems.Count;
			for (int i=0;i<specialItemsCount;i++) {
				if (specialItems[i].quest_group_id==PlayerSceneData.GetInstance().specailQuestClickedItemGroupId) {
					hasPopBattlePage=false;
					break;
					
				}
			}
			List<string> notFond=new List<string>();
			for (int i=0;i<specialItemsCount;i++) {
				string key=specialItems[i].field_image_name.Remove( specialItems[i].field_image_name.LastIndexOf("."));
				
				// Each entry is named after its index and parented to the grid.
				GameObject myItem=InstantiateUtil.InstantiateObject(i.ToString(),"prefab/QuestSpecialItem",Vector3.zero,Vector3.one,theGrid.transform,false);
				// The indexer throws if a key is absent; a null texture marks a missing image.
				textureImg=spriteList[key];
				
				QuestSpecialItemScript script=myItem.GetComponent<QuestSpecialItemScript>();
				if (textureImg==null) {
					notFond.Add(key);
					script.SetItem(specialItems[i],null);
				}else{
					// The sprite covers the whole texture, with a centered pivot at 100 pixels per
					// unit.
					script.SetItem(specialItems[i],Sprite.Create(textureImg as Texture2D,new Rect(0,0,textureImg.width,textureImg.height),new Vector2(0.5f,0.5f),100,0,SpriteMeshType.FullRect));
				}
				// The GameObject overload is used, so clicking records the group id.
				UIEventListener.Get(myItem).onClick=script.Clicked;
				// Reopens the pre-battle group; isBattleFinishing is not cleared on this path.
				if (PlayerSceneData.GetInstance().isQuestSpecial &&PlayerSceneData.GetInstance().isBattleFinishing && PlayerSceneData.GetInstance().specailQuestClickedItemGroupId==specialItems[i].quest_group_id) {
					script.Clicked();
				}
				gameObjects.Add(myItem);
				
			}
			if (notFond.Count>0) {
				SceneController.GetInstance().ShowMessagePopup(1,"Not Fond SpecialQuest",string.Join("\n",notFond.ToArray()),null);
			}
			if (hasPopBattlePage  &&PlayerSceneData.GetInstance().isQuestSpecial &&PlayerSceneData.GetInstance().isBattleFinishing) {
				// A win shows the quest result and clears the battle flags and saved world and
				// chapter selection; a loss only restores the header and footer.
				if (BattleEnemyDropManager.isWin) {
					SceneController.GetInstance().HideHeaderAndFooter(true);
					PlayerSceneData.GetInstance().isBattleFinishing=false;
					BattleEnemyDropManager.isWin=false;
					Main.sharedMain.RemoveLoadingView();
					SceneController.GetInstance().ShowCommunicationAnimation(false);
					CollectionViewWithHeaderScript.ShowQuestResult();
					PlayerPrefs.DeleteKey("worldSelectedId");
					PlayerPrefs.DeleteKey("charpterSelectedId");
				}else{
					PlayerSceneData.GetInstance().isBattleFinishing=false;
					SceneController.GetInstance().HideHeaderAndFooter(false);
					Main.sharedMain.RemoveLoadingView();
				}
			}
			// The grid is repositioned once, after all entries have been added.
			theGrid.repositionNow=true;
		}
		public void RequestCallBack(bool success,object obj){
			if (success) {
				// The response must be a BELQuestSpecialResponse, or reading its groups throws.
				BELQuestSpecialResponse model=obj as BELQuestSpecialResponse;
				specialItems=model.special_quest_groups;
				ReloadData();
			}
		}
		// Use this for initialization
		void Start () {
			PlayerSceneData.GetInstance().questIsInSpecial=true;
			sharedScript=this;
			SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete += this.moveInComplete;
			BELQuestSpecialLogic APIlogic=this.gameObject.AddComponent<BELQuestSpecialLogic>();	
			APIlogic.isSkipVersionCheck=false;
			APIlogic.functionDel=RequestCallBack;
			// When returning from a special battle, the list is fetched without a loading view and
			// without a version check.
			if (PlayerSceneData.GetInstance().isQuestSpecial &&PlayerSceneData.GetInstance().isBattleFinishing) {
				APIlogic.needLoadingView=false;
				APIlogic.isSkipVersionCheck=true;
			}
			APIlogic.launch=true;
		} 
		public void Refresh(List<BELQuestSpecialGroup> specialItems){
			this.specialItems=specialItems;
			ReloadData();
		}
		// Update is called once per frame
		void Update () {
			
		}
		void moveInComplete(GameObject go){
			// Sets the arc header style only when this list is the top presented view.
			if(SceneController.GetInstance().presentingUIStack.Count>0 && SceneController.GetInstance().presentingUIStack[SceneController.GetInstance().presentingUIStack.Count-1].GetComponent<QuestSpecialScript>()!=null){
				SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
			}
		}
		public void ViewMoveInStart(GameObject go){
			// The event fires for every view that moves in, so other views are ignored.
			if (go != this.gameObject)  
			{  
				return;  
			}  
			SceneController.GetInstance().HideHeaderAndFooter(false);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.QuestItem);
		}
		void OnDestroy(){
			textureImg=null;
			Destroy(this.transform.FindChild("ScrollView"));
			Resources.UnloadUnusedAssets();
			// The scene controller may already be gone, so events are only unsubscribed if it
			// exists.
			if (SceneController.sharedInstance==null) {
				return;
			}
			SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete -= this.moveInComplete;
			
		}
		/// <summary>
		/// Leaves special and crusade mode and pops one view.
		/// </summary>
		public void ClickedNormalQuest(){
			PlayerSceneData.GetInstance().questIsInSpecial=false;
			PlayerSceneData.GetInstance().questIsCrusade=false;
			SceneController.GetInstance().PopPrefab(1);
		}
	}
}
