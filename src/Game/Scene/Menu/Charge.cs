/*
 * Implements a two-state toggle built on a slider for one setting type. setValue sets the type,
 * the starting value and the title. When OnValueChange runs, it fades in whichever of the On and
 * Off sprites now applies, reports the new value to the optional callback and saves it through
 * Setting.UpdateSetting.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.Scene.Common;

namespace Game.Scene.Menu{
    public class Charge : MonoBehaviour{
		[HideInInspector]
		public UpdateValueCallBack updateValueCallBack;
		
		public UISlider Slider;
	
		public UILabel TitleLabel;
		
		private UISprite onSprite;
		private UISprite offSprite;
		private int value;
		private SettingType sType;
		
		void Awake () 
       	{
			onSprite = Slider.transform.FindChild("On").GetComponent<UISprite>();
			offSprite = Slider.transform.FindChild("Off").GetComponent<UISprite>();
		}
		void Start () {
		
		}
		public void setValue(SettingType type ,int value)
		{
			this.sType = type;
			// With two steps the slider snaps to 0 or 1, which checkStatus and onSliderClicked
			// expect.
			this.Slider.numberOfSteps = 2;
			this.Slider.value = value;
			switch(this.sType)
			{
				case SettingType.BattleLog:
					TitleLabel.text =Game.Language.LanguageJP.MenuTop_Setting_DebugLog_Ttile;
					break;
				case SettingType.Notice:
					TitleLabel.text = Game.Language.LanguageJP.MenuTop_Setting_Notice_Ttile;
					break;
			}
		}
		
		private void checkStatus()
		{
			this.onSprite.enabled = true;
			this.offSprite.enabled = true;
            // The active sprite is raised to depth 2 so it draws on top, then faded from alpha 0
            // to 1 over 0.7 seconds.
            if (Slider.value == 1)
            {
                onSprite.depth = 2;
                offSprite.depth = 1;
                onSprite.alpha = 0;
                HOTween.To(onSprite, 0.7f, "alpha",1);
            }
            else
            {
                onSprite.depth = 1;
                offSprite.depth = 2;
                offSprite.alpha = 0;
                HOTween.To(offSprite, 0.7f, "alpha", 1);
            }
		}
		public void onSliderClicked()
		{
			// Flips 1 to 0 and any other value to 1.
			this.Slider.value = Slider.value == 1 ? 0 : 1;
		}
		
		public void OnValueChange()
		{
			checkStatus();
			
			if (updateValueCallBack != null)
			{
				updateValueCallBack((SettingType)this.sType,(int)this.Slider.value);
			}
			Setting.UpdateSetting(sType, (int)Slider.value);
		}
		
		public delegate void UpdateValueCallBack(SettingType type,int value);
    }
}
