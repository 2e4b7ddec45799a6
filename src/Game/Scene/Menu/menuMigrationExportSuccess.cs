/*
 * Confirmation popup shown after export; the OK button and the Android back handler both just
 * close it.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigrationExportSuccess : MonoBehaviour
	{
		void Start()
		{
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = OnBtnOkClicked;
		}
		public void OnBtnOkClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}
	}
}
