/*
 * Shows the outcome of a limit break: before-and-after stats on success, or the consumed materials
 * and coins on failure. SetResultCharacter must run first. It fills the labels, builds the
 * portrait sprite, plays the jingle and puts every animated child in its hidden start state. When
 * SceneController reports this screen's move-in complete, a chain of HOTween callbacks reveals the
 * continue button, then the top bar, light and portrait, then the lower panel, and on success the
 * changed-stats panel. Continue or Escape pops this screen and hands the result back to the
 * screens below.
 */
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scene.Unit
{
	public class UnitLimitBreakResult : MoveAble
	{
		private BEPlayerCharacterInfo originalCharacter;

		private BEPlayerCharacterInfo resultCharacter;

		private List<BEPlayerCharacterInfo> materialCharacters;

		private int needCoin;

		public UILabel unitName;

		public UILabel unitLimit;

		public UILabel unitLimitAfter;

		public UILabel unitInt;

		public UILabel unitIntAfter;

		public UILabel unitHp;

		public UILabel unitHpAfter;

		public UILabel unitMen;

		public UILabel unitMenAfter;

		public UILabel unitVit;

		public UILabel unitVitAfter;

		public UILabel unitStr;

		public UILabel unitStrAfter;

		public GameObject continueBtn;

		public UI2DSprite lightImage;

		public UI2DSprite characterImage;

		public UnitEnhanceType enhanceType;

		public GameObject successLabel;

		public GameObject underSuccess;

		public GameObject failedLabel;

		public GameObject underFailed;

		public GameObject topBg;

		public UISprite underBg;

		public GameObject underContent;

		public UISprite changedContent;

		public UILabel coinLabel;

		private List<GameObject> successSubTexts;

		private bool isSuccess;

		private string heroName;

		/// <summary>
		/// Portrait texture handed in by SetResultCharacter. This screen unloads it in OnDestroy.
		/// </summary>
		private Texture largeTexture;

		private void Start()
		{
			SceneController.GetInstance().HideHeaderAndFooter(true);
			// The button is wired here, but its fade-in only begins when the move-in completes.
			UIEventListener.Get(this.continueBtn).onClick = new UIEventListener.VoidDelegate(this.UnitEnhanceContinue);
			this.AddMoveEventHandler();
		}

		public void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(this.onViewMoveInStart);
			SceneController.GetInstance().onMoveInComplete += new SceneController.OnMoveInComplete(this.OnViewMoveInComplete);
		}

		public void RemoveMoveEventHandler()
		{
			if (SceneController.sharedInstance == null)
			{
				return;
			}
			SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(this.onViewMoveInStart);
			SceneController.GetInstance().onMoveInComplete -= new SceneController.OnMoveInComplete(this.OnViewMoveInComplete);
		}

		public void onViewMoveInStart(GameObject go)
		{
			if (go != base.gameObject)
			{
				return;
			}
			// The background depends on the outcome, so isSuccess must already be set by
			// SetResultCharacter when the move-in starts.
			if (this.isSuccess)
			{
				SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.HeroCharacterBg, false, 0);
			}
			else
			{
				SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.StartUp, false, 0);
			}
		}

		public void OnViewMoveInComplete(GameObject go)
		{
			if (go != base.gameObject)
			{
				return;
			}
			this.StartNextButtonAnimation();
		}

		private void InitAllChildForAnimation()
		{
			// Start state for the reveal chain: topBg sits 640 units to the right and later slides
			// to x 0. The light starts hidden at scale 10, and the lower panels are hidden or
			// fully transparent.
			this.continueBtn.GetComponent<UISprite>().alpha = 0f;
			this.topBg.transform.localPosition = new Vector3(640f, 414.5f, 0f);
			this.underBg.alpha = 0f;
			this.underContent.SetActive(false);
			this.underSuccess.SetActive(false);
			this.underFailed.SetActive(false);
			this.changedContent.alpha = 0f;
			this.characterImage.gameObject.SetActive(false);
			this.lightImage.transform.localScale = new Vector3(10f, 10f, 1f);
			this.lightImage.gameObject.SetActive(false);
		}

		private void StartNextButtonAnimation()
		{
			// The button fades in over 0.5s. When that finishes, the lower background fades and
			// the top bar slides in after a 0.5s delay. Meanwhile the light shrinks from 10 to 2
			// in 0.25s and the portrait from 5 to 1 in 0.5s.
			HOTween.To(this.continueBtn.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("alpha", 1f).OnComplete(new TweenDelegate.TweenCallback(this.NextButtonAnimationCompleted)));
		}

		private void NextButtonAnimationCompleted()
		{
			// Each tween's OnComplete starts the next step. The underBg fade leads to the lower
			// content, and the topBg slide calls SuccessTextAnimation.
			HOTween.To(this.underBg, 0.5f, new TweenParms().Prop("alpha", 1f).Delay(0.5f).OnComplete(new TweenDelegate.TweenCallback(this.UnderContentMoveAnimation)));
			HOTween.To(this.topBg.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 414.5f, 0f)).Delay(0.5f).OnComplete(new TweenDelegate.TweenCallback(this.SuccessTextAnimation)));
			this.lightImage.gameObject.SetActive(true);
			this.characterImage.transform.localScale = new Vector3(5f, 5f, 1f);
			HOTween.To(this.lightImage.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)));
			this.characterImage.gameObject.SetActive(true);
			HOTween.To(this.characterImage.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
		}

		private void SuccessTextAnimation()
		{
		}

		private void UnderContentMoveAnimation()
		{
			this.underContent.SetActive(true);
			// Only the success path goes on to fade in the changed-stats panel; the failure panel
			// just slides in.
			if (this.isSuccess)
			{
				this.underSuccess.SetActive(true);
				HOTween.To(this.underContent.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 2.5f, 0f)).Delay(0.5f).OnComplete(new TweenDelegate.TweenCallback(this.ChangedContentFadeAnimation)));
			}
			else
			{
				this.underFailed.SetActive(true);
				HOTween.To(this.underContent.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 2.5f, 0f)).Delay(0.5f));
			}
		}

		private void ChangedContentFadeAnimation()
		{
			HOTween.To(this.changedContent, 0.5f, new TweenParms().Prop("alpha", 1).Delay(0.5f));
		}

		private void OnDestroy()
		{
			this.RemoveMoveEventHandler();
			// The texture was handed in by the caller and is released here together with the
			// screen.
			Resources.UnloadAsset(this.largeTexture);
			this.largeTexture = null;
		}

		public void SetResultCharacter(BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, List<BEPlayerCharacterInfo> materials, int coin, bool success, Texture texture)
		{
			this.originalCharacter = oc;
			this.resultCharacter = rc;
			this.materialCharacters = materials;
			this.needCoin = coin;
			this.isSuccess = success;
			this.largeTexture = texture;
			this.heroName = this.resultCharacter.getHeadNameAndShortName();
			this.SetCharacterNameAndStatus();
			this.SetCharacterImage();
			this.successLabel.SetActive(this.isSuccess);
			this.failedLabel.SetActive(!this.isSuccess);
			// Animated children are reset last, after the labels and image are filled, so nothing
			// shows until the reveal chain starts.
			this.InitAllChildForAnimation();
		}

		private void SetCharacterNameAndStatus()
		{
			this.unitName.text = this.resultCharacter.getHeadNameAndShortName();
			// Before-values come from the original character and after-values from the result
			// character.
			this.unitLimit.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.unlimited_num);
			this.unitInt.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.GetINT());
			this.unitVit.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.GetVIT());
			this.unitStr.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.GetSTR());
			this.unitMen.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.GetMEN());
			this.unitHp.text = TextFormatter.CommaSeperatedNumberFromInt(this.originalCharacter.GetHp());
			if (this.isSuccess)
			{
				this.PlayCharacterVoice();
				new CriAtomSourceCreator().CreateJINGLE("JIN_EQUIP_SUCCESS", false, true);
				// An unlimited_num of 3 shows as MAX in its own colour tag. Any lower value, for
				// example 2, shows as the number inside the teal tag.
				if (this.resultCharacter.unlimited_num == 3)
				{
					this.unitLimitAfter.text = "[f90086]MAX[-]";
				}
				else
				{
					this.unitLimitAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.unlimited_num) + "[-]";
				}
				this.unitIntAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.GetINT()) + "[-]";
				this.unitVitAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.GetVIT()) + "[-]";
				this.unitStrAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.GetSTR()) + "[-]";
				this.unitMenAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.GetMEN()) + "[-]";
				this.unitHpAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(this.resultCharacter.GetHp()) + "[-]";
			}
			else
			{
				new CriAtomSourceCreator().CreateJINGLE("JIN_EQUIP_FAILED", false, true);
				// Each material gets a ListItem under lostBg/material1, material2 and so on. Every
				// index needs such a child under underFailed, because the result of FindChild is
				// used directly.
				for (int i = 0; i < this.materialCharacters.Count; i++)
				{
					Transform transform = this.underFailed.transform.FindChild("lostBg/material" + (i + 1));
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/ListItem"));
					gameObject.name = string.Format("materialCharacter_{0}", i);
					gameObject.transform.parent = transform.transform;
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gameObject.transform.localPosition = new Vector3(1.5f, -6f, 0f);
					ListItem component = gameObject.GetComponent<ListItem>();
					component.SetItemData(this.materialCharacters[i], ItemType.Character, SortType.Rarity);
				}
				this.coinLabel.text = TextFormatter.CommaSeperatedNumberFromInt(this.needCoin);
			}
		}

		private void SetCharacterImage()
		{
			// The texture is cast to Texture2D. The sprite covers the whole texture with a centred
			// pivot and 100 pixels per unit, and is then drawn at 867 by 822.
			this.characterImage.sprite2D = Sprite.Create(this.largeTexture as Texture2D, new Rect(0f, 0f, (float)this.largeTexture.width, (float)this.largeTexture.height), new Vector2(0.5f, 0.5f), 100f);
			this.characterImage.SetDimensions(867, 822);
		}

		private void PlayCharacterVoice()
		{
			if (!string.IsNullOrEmpty(this.originalCharacter.character_voice_resource_name))
			{
				// Example: a resource name Abc plays cue abc_com_0005 from cue sheet VO_Abc_com.
				// Only the cue name is lower-cased.
				string cueName = this.originalCharacter.character_voice_resource_name.ToLower() + "_com_0005";
				string cueSheetNameWithThisCueName = "VO_" + this.originalCharacter.character_voice_resource_name + "_com";
				new CriAtomSourceCreator().CreateVoice(cueName, cueSheetNameWithThisCueName);
			}
		}

		public void UnitEnhanceContinue(GameObject button)
		{
			// The first pop removes this screen. Below the cap (unlimited_num under 3), a second
			// pop returns the object whose UnitLimitBreak gets the result as its new base. At the
			// cap, two more pops reach UnitLimitBreakBaseSelect, which shows its max-level popup.
			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().HideHeaderAndFooter(false);
			this.RemoveMoveEventHandler();
			if (this.resultCharacter.unlimited_num < 3)
			{
				GameObject gameObject = SceneController.GetInstance().PopPrefab(1);
				gameObject.GetComponent<UnitLimitBreak>().SetBaseUnit(this.resultCharacter);
			}
			else
			{
				SceneController.GetInstance().PopPrefab(1);
				GameObject gameObject2 = SceneController.GetInstance().PopPrefab(1);
				gameObject2.GetComponent<UnitLimitBreakBaseSelect>().UnitEnhanceMaxLvPopUp();
			}
		}

		public void CostUpContinue(PopupButtonType type)
		{
			// Popup callback; the button type is ignored.
			this.UnitEnhanceContinue(null);
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape acts like the continue button.
				this.UnitEnhanceContinue(base.gameObject);
			}
		}
	}
}
