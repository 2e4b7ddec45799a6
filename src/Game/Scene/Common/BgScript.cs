/*
 * Swaps the main screen background between two layer pairs, main and temp. SetMainBackgroundImage
 * changes the type, and UpdateBackGroundStatus crossfades to the idle pair after loading that
 * type's sprites and tint. Update periodically spins the two ring objects in opposite directions
 * while bgRound is active. Gacha and rare types use sprites that setGachaBg or setGachaRstBg must
 * supply before those types are selected.
 */
using UnityEngine;
using Holoville.HOTween;

namespace Game.Scene.Common
{
	public class BgScript : MonoBehaviour	
	{
		public UI2DSprite mainBgTop;
		public UI2DSprite mainBgBottom;
		public GameObject bgRound;
		public GameObject bgRound2;
		public UI2DSprite bgTempTop;
		public UI2DSprite bgTempBottom;

		Sprite gachaRstBGTop;
		Sprite gachaRstBGBottom;
		System.Collections.Generic.List<Sprite>gachaBGTop;
		System.Collections.Generic.List<Sprite>gachaBGBottom;

		int gachaIndex = -1;
		UI2DSprite presentingBGTop;
		UI2DSprite presentingBGBottom;
		UI2DSprite toPresentBGTop;
		UI2DSprite toPresentBGBottom;

		/// <summary>
		/// Both counters count frames; the spin angle is still scaled by Time.deltaTime.
		/// </summary>
		int rotateCount = 0;
		int waitCount = 0;
		
		private MainBackGroundImageType bgType;

		// Use this for initialization
		void Start()
		{
			SetMainBackgroundImage(MainBackGroundImageType.CommonBg);
		}

		// Update is called once per frame
		void Update()
		{
			if (bgRound.activeSelf)
			{
				// About 321 idle frames pass first, and then rotateCount runs from 1 to 181, after
				// which waitCount resets and the wait starts again.
				if (waitCount > 320)
				{
					rotateCount++;

					float rz = 0f;

					if (rotateCount < 60)
					{
						// The spin speeds up here: at rotateCount 30, rz = 120 * sin(pi/4) * 2 ≈
						// 169.7 degrees per second.
						rz = rotateCount * 4;
						rz *= (float)System.Math.Sin(System.Math.PI * rotateCount / 120) * 2;

					}
					else
					{
						// Here it slows down: at 60, rz = 240 * sin(pi/2) * 2 * 1 = 480, the peak;
						// at 120 it is about 84.9; at 180 it is 0.
						rz = 240- (rotateCount-60)*2;
						rz *= (float)System.Math.Sin(System.Math.PI * (rotateCount+60) / 240) * 2;
						rz *= (180-rotateCount) / 120.0f;
					}
					
					// The opposite signs turn the two rings against each other.
					bgRound.transform.Rotate(new Vector3(0f, 0f, -Time.deltaTime * rz));
					bgRound2.transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * rz));
					if (rotateCount > 180)
						waitCount = 0;
				}
				else
				{
					waitCount++;
					rotateCount = 0;
				}
			}
			else
			{
				// Hiding the rings resets the wait, so the next activation starts with the full
				// idle period.
				waitCount = 0;
			}
		}

		public void setGachaBg(System.Collections.Generic.List<Sprite>gachaUseBGTop, System.Collections.Generic.List<Sprite>gachaUseBGBottom){
			gachaBGTop = gachaUseBGTop;
			gachaBGBottom = gachaUseBGBottom;
		}
		public void setGachaRstBg(Sprite gachaUseBGTop, Sprite gachaUseBGBottom){
			gachaRstBGTop = gachaUseBGTop;
			gachaRstBGBottom = gachaUseBGBottom;
		}

		public void SetMainBackgroundImage(MainBackGroundImageType type, bool isForce = false, int gachaIndex = 0)
		{
			// The parameter shadows the field, hence this.gachaIndex. Re-selecting the current
			// type does nothing unless it is forced or is GachaBg with a different index.
			if (bgType != type || isForce || (bgType == MainBackGroundImageType.GachaBg && this.gachaIndex != gachaIndex))
			{
				bgType = type;
				this.gachaIndex = gachaIndex;
				UpdateBackGroundStatus();
			}
		}

		private void UpdateBackGroundStatus()
		{
			// The showing pair is found by an exact alpha of 1. A call during the 0.3 s fade,
			// while mainBgTop's alpha is between 0 and 1, counts the temp pair as the one showing.
			presentingBGTop = mainBgTop.alpha == 1f ? mainBgTop : bgTempTop;
			presentingBGBottom = mainBgBottom.alpha == 1f ? mainBgBottom : bgTempBottom;
			
			if (presentingBGTop == mainBgTop)
            {
				toPresentBGTop = bgTempTop;
				toPresentBGBottom = bgTempBottom;
			}
			else
            {
				toPresentBGTop = mainBgTop;
				toPresentBGBottom = mainBgBottom;
			}
			
			// The end values are set first, and HOTween.From then tweens from the given value to
			// them: the old pair fades from 1 to 0 and the new pair from 0 to 1 over 0.3 s.
			presentingBGTop.alpha = presentingBGBottom.alpha = 0;

			toPresentBGTop.alpha = toPresentBGBottom.alpha = 1;
			HOTween.From(presentingBGTop, 0.3f, new TweenParms().Prop("alpha", 1));
			HOTween.From(presentingBGBottom, 0.3f, new TweenParms().Prop("alpha", 1));
			HOTween.From(toPresentBGTop, 0.3f, new TweenParms().Prop("alpha", 0));
			HOTween.From(toPresentBGBottom, 0.3f, new TweenParms().Prop("alpha", 0));

			// A type with no case here keeps the incoming layer's previous sprite, tint and ring
			// state.
			switch (bgType)
			{
				case MainBackGroundImageType.CommonBgWithRotate:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_top");
					// 90/255 ≈ 0.35 on each channel darkens the common background.
					toPresentBGTop.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_bottom");
					toPresentBGBottom.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					bgRound2.SetActive(true);
					bgRound.SetActive(true);
					break;
				case MainBackGroundImageType.StartUp:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/startup_bg_top");
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/startup_bg_bottom");
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.CommonBg:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_top");
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_bottom");
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.CommonBgWithShadow:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_top");
					toPresentBGTop.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_bottom");
					toPresentBGBottom.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.QuestItem:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_top");
					toPresentBGTop.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_Bg_bottom");
					toPresentBGBottom.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					bgRound2.SetActive(true);
					bgRound.SetActive(true);
					break;
				case MainBackGroundImageType.GachaBg:
					// This uses the field gachaIndex set above; both lists from setGachaBg must be
					// longer than that index.
					toPresentBGTop.sprite2D = gachaBGTop[gachaIndex];
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = gachaBGBottom[gachaIndex];
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.HeroCharacterBg:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_bg_hero_top");
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/common_bg_hero_bottom");
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.RareBg_3_2_1:
					// All three rare types show the single pair from setGachaRstBg, which is null
					// if it was never set.
					toPresentBGTop.sprite2D = gachaRstBGTop;
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = gachaRstBGBottom;
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.RareBg_4:
					toPresentBGTop.sprite2D = gachaRstBGTop;
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = gachaRstBGBottom;
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.RareBg_5:
					toPresentBGTop.sprite2D = gachaRstBGTop;
					toPresentBGTop.color = Color.white;
					toPresentBGBottom.sprite2D = gachaRstBGBottom;
					toPresentBGBottom.color = Color.white;
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
				case MainBackGroundImageType.BossBattleDetail:
					toPresentBGTop.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/baseBg_top");
					toPresentBGTop.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					toPresentBGBottom.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/baseBg_bottom");
					toPresentBGBottom.color = new Color(90f / 255f, 90f / 255f, 90f / 255f);
					bgRound2.SetActive(false);
					bgRound.SetActive(false);
					break;
			}
		}

		public void HiddenCurrenBackGround(bool hidden)
		{
			// Acts only after at least one crossfade and affects only the pair most recently faded
			// in.
			if (toPresentBGTop != null)
			{
				toPresentBGTop.enabled = !hidden;
				toPresentBGBottom.enabled = !hidden;
			}
		}

		private void OnDestroy()
		{
			// Both ring objects must carry a SpriteRenderer.
			bgRound.GetComponent<SpriteRenderer>().sprite = null;
			bgRound2.GetComponent<SpriteRenderer>().sprite = null;
			mainBgTop.sprite2D = null;
			mainBgBottom.sprite2D = null;
			bgTempTop.sprite2D = null;
			bgTempBottom.sprite2D = null;
			gachaRstBGTop = null;
			gachaRstBGBottom = null;
			gachaBGTop = null;
			gachaBGBottom = null;
		}

	}
}
