/*
 * Import step of account migration, matching the export popup but storing "import" as the
 * migration type. The next button starts login through an added component. The login callback
 * closes the popup, removes that component and opens the response location on success. Cancel
 * closes the popup or returns to the previous one, depending on isMigration.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigrationImport : MonoBehaviour
	{
		/// <summary>
		/// True only when opened from the migration menu, which makes cancel reopen that menu.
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
			PlayerPrefs.SetString("migrationType", "import");

		}
		public void OnLoginSuccessfull(bool succeed, object obj)
		{
			// Closed on both outcomes; only success goes on to open the URL.
			SceneController.GetInstance().ClosePopup(false);
			BELZalvidorLoginLogic loginLogic1 = this.gameObject.GetComponent<BELZalvidorLoginLogic>();
			if (loginLogic1 != null)
			{
				GameObject.DestroyObject(loginLogic1);
			}

			BELZalladexResponse response1 = obj as BELZalladexResponse;

			if(succeed)
			{
				// On success obj must be a BELZalladexResponse, or reading location throws.
				SDKTool.OpenURL(response1.location);
			}
		}

	}
}
