/*
 * Runs the My Page side of the tutorial. StepOn(type) picks one highlight: the quest entry, the
 * unit tile together with a second dialog, or the inventory tile. Any other type destroys the
 * overlay at once. Each highlight clones a scene widget under this object and adds a pointer
 * arrow. A click on the copy destroys the whole overlay, and OnDestroy then turns Android back
 * handling on again.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.GlobalData;
using Game.Scene.Quest;
using Game.Scene.Unit;
using Game.Api.Model.PlayerSignIn;
using Game.Api;

namespace Game.Scene.Tutorial{
	public class TutorialMypage : MoveAnimation {
		
		private bool _enableClick = false;

		private float timeCount = 0;

		[HideInInspector]
		public GameObject cloneObjet;

		[HideInInspector]
		public GameObject dialog;

		private UISprite background;

		private bool enableClick
		{
			get
			{
				return _enableClick;
			}
			set
			{
				timeCount = 0f;
				_enableClick = value;
			}
		}
		
		void Awake () {
			enableClick = true;
		}

		void Start () {
		}
		
		/// <summary>
		/// type is compared with EmTutiorialMain values cast to int.
		/// </summary>
		public void StepOn(int type){
			switch (type) {
			case (int)EmTutiorialMain.Quest:
				SelectQuestDragItem ();
				break;
			case (int)EmTutiorialMain.UnitList:
				TutorialController.getInstance().showSecondDialg("pageOfMypage",this.gameObject);
				SelectUnit ();
				break;
			case (int)EmTutiorialMain.MypageFirst:
				MypageFirst();
				break;
			default:
				Object.Destroy (this.gameObject);
				break;
			}
		}


		void OnDestroy()
		{
			if (SceneController.sharedInstance != null)
			{
				SceneController.GetInstance().disableAndroidBack = false;
			}
		}

		void ShowDialog (){
			dialog = TutorialController.getInstance().showMainDialg(TutorialController.getInstance().currentPage,this.gameObject);
		}
		
		void HideDialog (){
			if (dialog != null) {
				dialog.SetActive(false);
			}
		}

		public void MypageFirst(){
			GameObject inventryNormallBgObj = GameObject.Find("inventryNormallBg");
			cloneObjet = Instantiate (inventryNormallBgObj) as GameObject;
			cloneObjet.name = "tutorialInventryNormallBg";
			cloneObjet.transform.parent = inventryNormallBgObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = inventryNormallBgObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down,cloneObjet);
			// Here the collider is enabled at once, so the first click on the copy ends the
			// overlay.
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}
		public void SelectUnit(){
			Object.Destroy (cloneObjet);
			GameObject unitNormallBgObj = GameObject.Find("unitNormallBg");
			cloneObjet = Instantiate (unitNormallBgObj) as GameObject;
			cloneObjet.name = "tutorialUnitNormallBg";
			cloneObjet.transform.parent = unitNormallBgObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = unitNormallBgObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}

		/// <summary>
		/// The list sent by the server is used when it is non-empty, and the default list
		/// otherwise. The position of the MYPAGE_QUEST_BTN entry becomes the suffix: a match at
		/// index 2 gives "questDragItem_2", and no match gives "questDragItem_0".
		/// </summary>
		private string getQuestIndex(){
			string prefix="questDragItem_";
			List<MyPageUiEntity> entityList;
			if (PlayerData.playerSignInResponseData.my_page_ui_list!=null && PlayerData.playerSignInResponseData.my_page_ui_list.Count>0)
			{
				entityList=PlayerData.playerSignInResponseData.my_page_ui_list;
			}
			else
			{
				entityList=PlayerData.playerSignInResponseData.getDefault_MyPageUiEntityList();
			}
			for(int i=0;i<entityList.Count;i++){
				if(entityList[i].code_name=="MYPAGE_QUEST_BTN"){
					return prefix + i;
				}
			}
			return prefix+"0";
		}
		public void SelectQuestDragItem(){
			Object.Destroy (cloneObjet);
			string index = getQuestIndex ();
			GameObject questDragItem = GameObject.Find(index);
			cloneObjet = Instantiate (questDragItem) as GameObject;
			cloneObjet.name = "questDragItem_quest_Clone";
			cloneObjet.transform.parent = questDragItem.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = questDragItem.transform.localPosition;
			cloneObjet.transform.parent = transform;
			// The real item's click handler is copied so the copy behaves like the original, and
			// the += line then adds the handler that destroys the overlay.
			UIEventListener.Get(cloneObjet).onClick = questDragItem.GetComponent<UIEventListener>().onClick;
	        UIEventListener.Get(cloneObjet).onClick += OnClickHide;
			// Removing the UIDragScrollView keeps drags on the copy from reaching a scroll view.
			Object.Destroy(cloneObjet.GetComponent<UIDragScrollView>());
			TutorialController.addPointer (new Vector3 (0, 120), TutorialDirection.Down, cloneObjet);
			// Every LightShakeEffect on the copied ImageSprite child is removed.
			LightShakeEffect[] lses = cloneObjet.transform.FindChild("ImageSprite").GetComponents<LightShakeEffect>();
			if(lses!=null && lses.Length>0){
				foreach(LightShakeEffect b in lses){
					Object.Destroy(b);
				}
			}
            cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}
		private void OnClickHide(GameObject go){
			// The copy is a child of this object, so destroying the overlay also destroys the
			// copy.
			Object.Destroy (this.gameObject);
		}

		/// <summary>
		/// Unlike TutorialMain.init, this method only clears the dialog and copy and does not
		/// advance a step.
		/// </summary>
		public void init(){
			enableClick = true;
			Dispose ();
		}
		
		private void Dispose(){
			if (dialog != null) {	
				Object.Destroy(dialog);
			}
			if (cloneObjet != null) {	
				Object.Destroy(cloneObjet);
			}
			
		}
		
		/// <summary>
		/// Same debounce as TutorialMain: the gate reopens once more than 0.5 seconds of frame time
		/// has passed.
		/// </summary>
		void Update(){
			if(!enableClick){
				timeCount += Time.deltaTime;
				if(timeCount > .5f){
					timeCount = 0;
					enableClick = true;
				}
			}
		}
	}
}
