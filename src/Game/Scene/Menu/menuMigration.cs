/*
 * Entry popup for account migration. Its finish button and the Android back handler close it. The
 * two next buttons open the export or import popup with isMigration set, so that cancelling there
 * reopens this popup instead of only closing.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigration : MonoBehaviour
	{
		void Start()
		{
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = OnBtnFinishClicked;
		}
		public void OnBtnFinishClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}
		public void OnTopNextBtnClicked()
		{
			GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("prefab/menuMigrationExport"));
			// Naming the object directly avoids the "(Clone)" suffix that Instantiate adds.
			temp.name = "menuMigrationExport";
			temp.GetComponent<menuMigrationExport>().isMigration = true;
			SceneController.GetInstance().PushInWindowPopup(temp,Vector3.zero,Vector3.one);
		}
		public void OnBottomNextBtnClicked()
		{
			GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("prefab/menuMigrationImport"));
			temp.name = "menuMigrationImport";
			temp.GetComponent<menuMigrationImport>().isMigration = true;
			SceneController.GetInstance().PushInWindowPopup(temp,Vector3.zero,Vector3.one);
		}
	}
}
