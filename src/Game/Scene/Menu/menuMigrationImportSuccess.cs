/*
 * Final import popup. Its OK button, also wired to Android back, closes the popup, clears per-run
 * scene data, resets the scene controller and restarts the app.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigrationImportSuccess : MonoBehaviour
	{
		void Start()
		{

			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = OnBtnOkClicked;

		}
		public void OnBtnOkClicked()
		{

			
			SceneController.GetInstance().ClosePopup(false);
			// Clears the battle-finishing flag and the temporary chapter, quest group and world
			// ids before the controller is reset.
			PlayerSceneData.GetInstance().isBattleFinishing = false;
			PlayerSceneData.GetInstance().tempCharpterId = 0;
			PlayerSceneData.GetInstance().tempQuestGroupId = 0;
			PlayerSceneData.GetInstance().tempWorldId = 0;
			// Reset runs first, so RestartApp is called on whatever instance GetInstance returns
			// after the reset.
			SceneController.Reset();
			SceneController.GetInstance().RestartApp();
		}
	}
}
