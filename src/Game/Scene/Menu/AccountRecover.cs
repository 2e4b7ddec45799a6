/*
 * Lets the player recover an account by sending a typed passcode to a recover-logic component. On
 * a successful response it closes this popup, writes the returned old device id to a file and
 * opens an import-success popup. Start routes the Android back key to the cancel handler.
 * CheckInput enables the next button only when the input has text.
 */
using UnityEngine;

namespace Game.Scene.Menu{
    /// <summary>
    /// Account recover.
    /// </summary>
    public class AccountRecover : MonoBehaviour{
		public UIInput input;
		public GameObject nextBtn;
		void Start () {
			AndroidPopupBackCheck androidCheck = gameObject.AddMissingComponent<AndroidPopupBackCheck>();
			androidCheck.EventTriggerDleCallback = new AndroidPopupBackCheck.EventTriggerDle(OnBtnCancalClicked);
		}
		public void OnBtnCancalClicked(){
			Game.Scene.Common.SceneController.GetInstance().ClosePopup(false);
		}
		public void OnNextBtnClicked(){
			
			// A fresh logic component is added on each press and configured before launch is set.
			// OnRecoverSuccessfull removes it, so the next press starts clean.
			Game.BusinessEntities.BELZalvidorRecoverLogic la = this.gameObject.AddComponent<Game.BusinessEntities.BELZalvidorRecoverLogic>();
			la.passcode = this.input.label.text;
			la.functionDel = new Game.BusinessEntities.BELGeneralAPILogic.FunctionDel(OnRecoverSuccessfull);
   			la.launch = true;
		}
		public void OnRecoverSuccessfull(bool succeed, object obj)
		{
			// The finished logic component is removed before the response is read, whether or not
			// the call succeeded.
			Game.BusinessEntities.BELZalvidorRecoverLogic bgeneralLogic = this.gameObject.GetComponent<Game.BusinessEntities.BELZalvidorRecoverLogic>();
			if(bgeneralLogic != null )
			{
				UnityEngine.Object.DestroyObject(bgeneralLogic);
			}
			
			Game.BusinessEntities.BELZalladexResponse zalvidorResponse = obj as Game.BusinessEntities.BELZalladexResponse;
			if(succeed && zalvidorResponse.is_success)
			{
				Game.Scene.Common.SceneController.GetInstance().ClosePopup(false);
		    	// The stored value is the device id the server returns for the recovered account,
		    	// written to the player device id file.
		    	Game.Util.FileManage.WriteString(
			        Game.Util.FileManage.PathFormat("Galdetra_Player_Device_Id.txt"), zalvidorResponse.old_device_id);
			
				
				GameObject menuMigrationPrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/menuMigrationImportSuccess"));
                menuMigrationPrefab.name = "menuMigrationImportSuccess";
                Game.Scene.Common.SceneController.GetInstance().PushInWindowPopup(menuMigrationPrefab, 
                                                Vector3.zero, Vector3.one);
			}
		}
		
		public void CheckInput(){
			// Disabling the BoxCollider blocks clicks on the next button, so an empty passcode
			// cannot be sent.
			if(string.IsNullOrEmpty(input.label.text))
			{
				nextBtn.GetComponent<BoxCollider>().enabled = false;
			}
			else{
				nextBtn.GetComponent<BoxCollider>().enabled =true;
			}
		}
		
	} 
}
