/*
 * One volume row. setValue maps a stored level onto the UISlider's 0 to 1 range and sets the
 * title, and OnValueChange turns the slider position back into an integer level, saves it at once
 * and passes it to the owner's callback. For SE, pressing the handle grabs the scene's SE source,
 * and LateUpdate keeps a preview cue playing at the current level until release. For VOICE,
 * releasing the handle plays one voice preview at the stored level.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Scene.Menu
{
	public class MenuSettingSlider:MonoBehaviour
	{
		public delegate void UpdateValueCallBack(SettingType type, int value);
		[HideInInspector]
		public UpdateValueCallBack updateValueCallBack;
		
		public UISlider Slider;
		public UILabel CountLabel;
		public UILabel TitleLabel;

		public UISprite valueSprite;

		public GameObject sliderBotton;
		public GameObject sepreter;
		int value;
		
		SettingType sType;


        /// <summary>
        /// Set only while the SE handle is held down; LateUpdate does nothing while it is null.
        /// </summary>
        CriAtomSource se;

		void Start()
		{
			sliderBotton.GetComponent<UIEventListener>().onPress = onPress;
            // sType comes from setValue, so setValue must run before Start for the VOICE release
            // handler to be attached; MenuSetting calls it right after instantiating.
            if(sType == SettingType.VOICE)
			{
				NGUITools.AddMissingComponent<UIEventTrigger>(sliderBotton).onRelease.Add(new EventDelegate(onRelease));
			}
			valueSprite.spriteName = "voiceIcon_middle";
		}



		public void setValue(SettingType type,int stepValue , int numOfSteps)
		{
			sType = type;
			this.Slider.numberOfSteps = numOfSteps;
			// With 11 steps, stored level 4 becomes 4 / 10 = 0.4.
			Slider.value = (float)stepValue / (float)(numOfSteps -1);
			switch (type)
			{
			case SettingType.BGM:
				TitleLabel.text = "BGM";
				break;
			case SettingType.SE:
				TitleLabel.text = "SE";
				break;
			case SettingType.VOICE:
				TitleLabel.text = "VOICE";
				break;
			}
		}
		
		public void OnValueChange()
		{
			var vol = this.Slider.value*10;
			
			// A slider at 0.4 with 11 steps gives round(0.4 * 10) = 4, the integer level that is
			// stored.
			var value = Mathf.RoundToInt(this.Slider.value * (Slider.numberOfSteps -1));

			CountLabel.text = value.ToString();

			Setting.UpdateSetting(sType,value);
			if(updateValueCallBack != null)
			{
				this.updateValueCallBack(sType,value);
			}
		}

        private void onPress(GameObject go, bool state)
        {

            if (state && sType == SettingType.SE)
            {

                this.se = GameObject.Find("SE_Sound").GetComponent<CriAtomSource>();
            }
            else if (!state && sType == SettingType.SE)
            {
                this.se = null;
            }
        }

		private void onRelease()
		{
			if(sType == SettingType.VOICE)
			{
				CriAtomSource source = GameObject.Find("VO_Sound").GetComponent<CriAtomSource>();
				if(source.status == CriAtomSource.Status.Playing)
				{
					source.Stop();
				}
				// Levels 0 to 10 become volume 0.0 to 1.0; at level 0 no preview is played.
				float vol = (float)Setting.getSetting(SettingType.VOICE) / 10;
				
				if(vol > 0)
				{
					source.cueSheet = string.Empty;
					source.cueName = "SE_010039";
					source.loop = false;
					source.volume = vol;
					source.Play();
				}
			}
		}


		void LateUpdate()
		{
			if (se == null) 
			{
				return;
			}

            var vol = Setting.getSetting(SettingType.SE) / 10f;
            se.volume = vol;

            // At zero the preview is stopped. Otherwise it is started again whenever it is not
            // playing, so it repeats while the handle is held.
            if (vol == 0f)
            {
                se.Stop();

            }
            else
            {

                if (se.status != CriAtomSource.Status.Playing)
                {
                    se.cueName = "SE_010040";
                    se.loop = false;
                    se.Play();
                }
            }
           
			

		}


	}
}
