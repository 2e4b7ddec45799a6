/*
 * Export step of account migration. The next button adds a login component, records "export" as
 * the migration type in PlayerPrefs and waits for OnLoginSuccessfull. That callback closes the
 * popup, removes the login component and, on success, opens the location from the response.
 * Cancelling closes the popup, or reopens the previous one when it came from the migration menu.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigrationExport : MonoBehaviour
	{
		/// <summary>
		/// Set by menuMigration; when false, cancel only closes this popup.
		/// </summary>
		public bool isMigration = false;
		void Start()
		{
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = OnBtnCancalClicked;
		}
		public void OnBtnCancalClicked()
		{
			if(!isMigration)
			{
				SceneController.GetInstance().ClosePopup(false);
			}
			else
			{
				SceneController.GetInstance().ClosePopupWithOpenPrevious(false);
			}
		}
		public void OnNextBtnClicked()
		{
			BELZalvidorLoginLogic loginLogic  = this.gameObject.AddComponent<BELZalvidorLoginLogic>();
			loginLogic.functionDel = this.OnLoginSuccessfull;
			loginLogic.launch = true;
			PlayerPrefs.SetString("migrationType", "export");
		}
		public void OnLoginSuccessfull(bool succeed, object obj)
		{
			// The popup closes before the result is checked, so it closes on failure too.
			SceneController.GetInstance().ClosePopup(false);
			BELZalvidorLoginLogic loginLogic1 = this.gameObject.GetComponent<BELZalvidorLoginLogic>();
			if (loginLogic1 != null)
			{
				// Removes the login component added in OnNextBtnClicked.
				GameObject.DestroyObject(loginLogic1);
			}
			
			BELZalladexResponse response1 = obj as BELZalladexResponse;
			
			if(succeed)
			{
				// location is read only on success; obj must then be a BELZalladexResponse or this
				// throws.
				SDKTool.OpenURL(response1.location);
			}
		}
	}
}
