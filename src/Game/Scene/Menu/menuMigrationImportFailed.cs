/*
 * Popup shown when import fails; its OK button closes it, and it sets up no Android back handler.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using Game.BusinessEntities;
using Game.Util; // StringUtil
namespace Game.Scene.Menu
{
	public class menuMigrationImportFailed : MonoBehaviour
	{
		public void OnBtnOkClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}
	}
}
