/*
 * Passes a click on the startup bumper to the Main component on the main camera's object, and only
 * logs when the version check calls back.
 */
using UnityEngine;
using Game.Scene;
using Game.Scene.Common;
using Game.GlobalData;


namespace Game.Scene.Shop
{
	public class StartupBumper : MonoBehaviour {
		public void OnClickStartupBumper()
		{
			GameObject go = Camera.main.gameObject;
			Main main = go.GetComponent<Main>();
			main.BgstartupObjClick();
		}
		
		public void OnVersionCheckCallback(bool succeed, object obj)
		{
			MyDebug.Log("After OnVersionCheckCallback");
			
		}
	}
}
