/*
 * Builds the settings menu and saves its values when the menu leaves. On Start it reads the stored
 * BGM, VOICE and SE levels into a local dictionary, creates three slider rows and one
 * push-notification switch under the grid, and subscribes Submit to the scene controller's
 * move-out event. Sliders report each change through updateValue, which keeps the dictionary
 * current. When this menu's own object starts moving out, Submit writes every entry back through
 * Setting.UpdateSetting and unsubscribes. The switch skips the dictionary and saves its value at
 * once, and OnDestroy destroys the created rows and drops the subscription.
 */
using System; // DateTime
using System.Collections; // IEnumerator
using System.Collections.Generic; // List, Dictionary
using System.Text; // StringBuilder

using System.IO; // Stream
using System.Xml; // XmlDocument
using System.Net; // WebRequest

using UnityEngine; // for MonoBehavior

using Game.Api; // ApiLinks
using Game.Scene.Common; // SceneController
using Game.Util; // FileUtil
using Game.Language; // LanguageManager

namespace Game.Scene.Menu
{
    public class MenuSetting:MonoBehaviour
	{
		public GameObject grid;
		/// <summary>
		/// Pending volume levels keyed by setting type; filled in init, updated by slider callbacks
		/// and written out in Submit.
		/// </summary>
		Dictionary<SettingType,int> dicValue;
		/// <summary>
		/// Rows created by addSlider and AddSwitch; ClearList destroys them when this component is
		/// destroyed.
		/// </summary>
		List<GameObject> listGameObj;

		void Start()
		{
			// Both collections must exist before init runs, because init adds to dicValue and the
			// add methods append to listGameObj.
			listGameObj = new List<GameObject>();
			dicValue = new Dictionary<SettingType, int>();
			init();
		}
		void updateValue(SettingType type, int value)
		{

			// Inserts or overwrites, so repeated callbacks for one type keep only the latest
			// value.
			if (dicValue.ContainsKey(type)) 
			{
				dicValue[type] = value;
			}
			else
			{
				dicValue.Add(type,value);
			}
		}
		public void init()
		{
			SceneController.GetInstance().onMoveOutStart+=new SceneController.OnMoveOutStart(Submit);
			// Dictionary.Add throws on a duplicate key, so init can run only once per instance;
			// these entries must exist before addSlider reads them.
			dicValue.Add(SettingType.BGM, Setting.getSetting(SettingType.BGM));
			dicValue.Add(SettingType.VOICE, Setting.getSetting(SettingType.VOICE));
			dicValue.Add(SettingType.SE,Setting.getSetting(SettingType.SE));
			// Slider rows step 210 units down from y=300: index 0 sits at 300, index 1 at 90,
			// index 2 at -120.
			addSlider(SettingType.BGM,0);
			addSlider(SettingType.SE,1);
			addSlider(SettingType.VOICE,2);
			// The switch row uses a base of 320, so index 3 lands at 320 - 630 = -310.
			AddSwitch(SettingType.PushAccess, 3,LanguageJP.MenuTop_Setting_Notice_Ttile,delegate(bool targetValue){
				Setting.UpdateSetting(SettingType.PushAccess, targetValue ? 1 : 0);
				// The tag is the inverse of the switch: on sends "0", off sends "1".
				GrowthPush.SetTag("StopNotification", targetValue ? "0" : "1");
				if(!targetValue) {
					LocalNotificationManager.Instance().CancelMessage(1);
				}
			});
		}

		void addCharge(SettingType sType ,int index)
		{
			GameObject chargeGameObject = (GameObject)Instantiate(Resources.Load("prefab/MenuCharge"));
			chargeGameObject.transform.parent = grid.transform;
			// Index 4 uses a base of 140 instead of 80, giving y=-700 rather than -760.
			if (index == 4) 
			{
				chargeGameObject.transform.localPosition = new Vector3(0f,140 - 210*index);
			}
			else
			{
				chargeGameObject.transform.localPosition = new Vector3(0f,80 - 210*index);
			}
			chargeGameObject.transform.localScale = Vector3.one;
			
			Charge charge = chargeGameObject.transform.FindChild("Charge").GetComponent<Charge>();
			charge.setValue(sType,dicValue [sType]);
			charge.updateValueCallBack = new Charge.UpdateValueCallBack(updateValue);
		}

		void addSlider(SettingType sType ,int index)
		{
			GameObject sliderGameObject = (GameObject)Instantiate(Resources.Load("prefab/MenuSettingSlider"));
			sliderGameObject.transform.parent = grid.transform;
			sliderGameObject.transform.localPosition = new Vector3(0f, 300 - 210 * index);
			sliderGameObject.transform.localScale = Vector3.one;

			MenuSettingSlider slider =  sliderGameObject.GetComponent<MenuSettingSlider>();
			// Eleven steps give levels 0 through 10.
			slider.setValue(sType,dicValue[sType],11);
			slider.updateValueCallBack = new MenuSettingSlider.UpdateValueCallBack(updateValue);
			listGameObj.Add(sliderGameObject);
		}

		void AddSwitch(SettingType sType ,int index, string label, MenuSettingSwitch.SwitchChangedDel del = null)
		{
			GameObject sliderGameObject = (GameObject)Instantiate(Resources.Load("prefab/MenuSettingSwitch"));
			sliderGameObject.transform.parent = grid.transform;
			sliderGameObject.transform.localPosition = new Vector3(0f, 320 - 210 * index);
			sliderGameObject.transform.localScale = Vector3.one;



			MenuSettingSwitch mSwitch =  sliderGameObject.GetComponent<MenuSettingSwitch>();
			mSwitch.settingNameStr = label;
			// Only a stored value of exactly 1 shows the switch as on; any other value shows it as
			// off.
			mSwitch.switchStatus = Setting.getSetting(sType) == 1 ? true : false;
			mSwitch.SwitchChanged = del;
			listGameObj.Add(sliderGameObject);
		}
		
		public void Submit(GameObject go)
		{
			// The event fires for every object that moves out, so only this menu's own object
			// triggers a save.
			if (go != this.gameObject) { 
				return;
			}
			foreach (KeyValuePair<SettingType, int> pair in dicValue)
			{
				Setting.UpdateSetting(pair.Key, pair.Value);
			}
			SceneController.GetInstance().onMoveOutStart-=new SceneController.OnMoveOutStart(Submit);
		}

		void OnDestroy()
		{
			if (SceneController.sharedInstance == null)
				return;
			// If the controller is already gone, the method returns first, so the rows are not
			// destroyed here and the handler is not removed.
			ClearList ();
			if (SceneController.sharedInstance == null)
				return;
			SceneController.GetInstance().onMoveOutStart-=new SceneController.OnMoveOutStart(Submit);
		}

		void ClearList()
		{
			foreach (var obj in listGameObj)
			{
				Destroy(obj);
			}
			listGameObj.Clear();
		}
	}
}
