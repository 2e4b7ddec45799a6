/*
 * An on/off row. Start shows the label and the initial state set by its creator. SwitchChange
 * flips the state and passes it to SwitchChanged, and ChangeUI redraws the bars, the ON/OFF text
 * and the knob position for the current state.
 */
using UnityEngine;

using Game.Language; // LanguageManager

namespace Game.Scene.Menu
{
	public class MenuSettingSwitch : MonoBehaviour {
		public delegate void SwitchChangedDel (bool targetValue);

		public string settingNameStr;
		public GameObject settingSwitchBtn;
		public GameObject switchBarONSP;
		public GameObject switchBarOFFSP;
		
		public GameObject switchStatusLB;
		public GameObject settingNameLB;
		public bool switchStatus = false;
		
		public SwitchChangedDel SwitchChanged;
		
		void Start () {
			settingNameLB.GetComponent<UILabel>().text = settingNameStr;
			ChangeUI(switchStatus);
		}
		
		public void SwitchChange() {
			// Without a callback the state never flips, so a press only redraws the current state.
			if(SwitchChanged != null){
				switchStatus = !switchStatus;
				SwitchChanged(switchStatus);
			}
			ChangeUI(switchStatus);
		}
		
		private void ChangeUI(bool targetValue) {
			switchBarONSP.SetActive(targetValue);
			switchBarOFFSP.SetActive(!targetValue);
			switchStatusLB.GetComponent<UILabel>().text = targetValue ? LanguageJP.Common_ON : LanguageJP.Common_OFF;
			
			Vector3 switchPosValue = settingSwitchBtn.transform.localPosition;
			Vector3 switchStatusLBPos = switchStatusLB.transform.localPosition;
			// On puts the knob at x=240 and the status text at 170; off moves the knob to 150 and
			// the text to 225.
			if(targetValue){
				switchPosValue.x = 240;
				switchStatusLBPos.x = 170;
			}else{
				switchPosValue.x = 150;
				switchStatusLBPos.x = 225;
			}
			
			settingSwitchBtn.transform.localPosition = switchPosValue;
			switchStatusLB.transform.localPosition = switchStatusLBPos;
		}
	}
}
