/*
 * Popup whose only action is closing itself through SceneController when its child closeBtn is
 * clicked.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Api;

namespace Game.Scene.Menu {
	public class MenuCreditsList : MonoBehaviour {
		public UIGrid grid;

		void Start () {
			UIEventListener.Get(transform.FindChild("closeBtn").gameObject).onClick = onCloseBtnClick;
			
			init();
		}
			
		private void init(){
			
		}
		
		private void onCloseBtnClick(GameObject go){
			SceneController.GetInstance().ClosePopup(false);
		}
	} 
}
