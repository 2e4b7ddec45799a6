/*
 * Shows the outcome of an equipment enhancement or grade-up attempt by comparing the item before
 * and after. The public fields must be filled before Start runs. Start hides the header and
 * footer, plays a success or failure jingle, picks the level panel or the quality panel, and fills
 * the name, stars, image, stat rows, quality, weapon icon and bonus rows from the two equipment
 * objects. Start also subscribes ViewMoveInStart to the scene controller; OnDestroy unsubscribes
 * it and unloads largeTexture. ClickedNext leaves the screen and hands resultEquipment back to the
 * screen beneath.
 */
namespace Game.Scene.Equipment
{
	using Game.BusinessEntities;
	using Game.Scene.Common;
	using System.Collections.Generic;
	using UnityEngine;

	public class EquipmentImprovedResultScript : MonoBehaviour
	{
		// Original equipment
		public BEEquipment originalEquipment;
		// Result equipment
		public BEEquipment resultEquipment;
		// Has succeeded
		public bool showsSuccess;
		// Enhance mode?
		public bool isEnhance = true;
		public UILabel nameLabel;
		public GameObject star1;
		public GameObject star2;
		public GameObject star3;
		public GameObject star4;
		public GameObject star5;
		public UISprite weaponCategory;
		public GameObject intLabel;
		public GameObject menLabel;
		public GameObject strLabel;
		public GameObject vitLabel;
		public GameObject special;
		public UISprite qualityValue;
		public GameObject qualityLabel;
		public GameObject bonusLabel;
		public GameObject enhanceLabel;
		public GameObject qualityUpLabel;
		public UILabel successLabel;
		public UISprite failedIcon;
		public GameObject lightBg;
		public UI2DSprite equipmentImage;
		/// <summary>
		/// Must be a Texture2D, since SetEquipmentLargeImage casts it; OnDestroy unloads it.
		/// </summary>
		public Texture largeTexture;

		private void SetRarity(int rarity)
		{
			MyDebug.Log("rarity:" + rarity);
			// Stars fill left to right: star n is full when rarity is at least n, so rarity 3
			// gives three full and two empty, 0 or less leaves all empty, and anything above 5
			// fills all five.
			star1.GetComponent<UISprite>().spriteName = (rarity >= 1) ? "Rarity" : "Rarity_empty";
			star2.GetComponent<UISprite>().spriteName = (rarity >= 2) ? "Rarity" : "Rarity_empty";
			star3.GetComponent<UISprite>().spriteName = (rarity >= 3) ? "Rarity" : "Rarity_empty";
			star4.GetComponent<UISprite>().spriteName = (rarity >= 4) ? "Rarity" : "Rarity_empty";
			star5.GetComponent<UISprite>().spriteName = (rarity >= 5) ? "Rarity" : "Rarity_empty";
		}

		private void SetWeaponCategoryIcon(int weaponCategoryIcon)
		{
			string text = "skill_compose_";
			// Single-digit ids are zero-padded to two digits: 7 gives "skill_compose_07" and 12
			// gives "skill_compose_12".
			if (weaponCategoryIcon < 10)
			{
				text = text + "0" + weaponCategoryIcon;
			}
			else
			{
				text += weaponCategoryIcon;
			}

			weaponCategory.spriteName = text;
		}

		private void UpdateBonus()
		{
			// Exactly five bonus rows are always built under bonusLabel, 40 units apart from y 78
			// down to -82; rows past the end of the bonus list, or all rows when it is null, get
			// null data.
			for (int i = 0; i < 5; i++)
			{
				GameObject gameObject = (GameObject)Instantiate(Resources.Load("prefab/WeaponBonusItem"));
				gameObject.name = "weaponBonusItem";
				gameObject.transform.parent = bonusLabel.transform;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.transform.localPosition = new Vector3(-10f, 78f - (float)i * 40f, 0f);
				WeaponBonusItem component = gameObject.GetComponent<WeaponBonusItem>();
				if (resultEquipment.bonus != null && resultEquipment.bonus.Count > i)
				{
					Game.Api.Model.PlayerSignIn.PlayerWeaponBonus playerWeaponBonus = resultEquipment.bonus[i];
					component.SetItemData(playerWeaponBonus);
				}
				else
				{
					component.SetItemData(null);
				}
			}

			// Only the first attached effect's description is shown; a null or empty list shows
			// "---".
			List<Game.Api.Model.BattleResponse.Player.BattleAttachedEffect> list = resultEquipment.attachedEffect;
			if (list != null && list.Count > 0)
			{
				special.GetComponent<UILabel>().text = list[0].description;
			}
			else
			{
				special.GetComponent<UILabel>().text = "---";
			}
		}

		private void Start()
		{
			// Start hides the header and footer, and ClickedNext shows them again.
			SceneController.GetInstance().HideHeaderAndFooter(true);
			// The event fires for any view moving in, so ViewMoveInStart filters for this object.
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
			if (isEnhance)
			{
				enhanceLabel.SetActive(true);
				qualityUpLabel.SetActive(false);
				if (showsSuccess)
				{
					CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
					criAtomSourceCreator.CreateJINGLE("JIN_EQUIP_SUCCESS", false, true);
					failedIcon.gameObject.SetActive(false);
					successLabel.gameObject.SetActive(true);
					successLabel.text = "SUCCESS!";
					// In NGUI colour markup, old values use the first colour and new values the
					// second, matching the stat rows below.
					enhanceLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.lv);
					enhanceLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Format("[00ffe4]{0}[-]", resultEquipment.lv);
				}
				else
				{
					CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
					criAtomSourceCreator.CreateJINGLE("JIN_EQUIP_FAILED", false, true);
					failedIcon.gameObject.SetActive(true);
					successLabel.gameObject.SetActive(false);
					enhanceLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.lv);
					// On failure the arrow is hidden and the after value blanked, so only the
					// unchanged level remains.
					enhanceLabel.transform.FindChild("arrow").gameObject.SetActive(false);
					enhanceLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Empty;
				}
			}
			else
			{
				enhanceLabel.SetActive(false);
				qualityUpLabel.SetActive(true);
				if (showsSuccess)
				{
					CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
					criAtomSourceCreator.CreateJINGLE("JIN_EQUIP_SUCCESS", false, true);
					failedIcon.gameObject.SetActive(false);
					successLabel.gameObject.SetActive(true);
					successLabel.text = "GRADE UP!!";
					// Grade sprites are named by appending the quality ID to "sharpText00";
					// MakePixelPerfect resizes each widget to its sprite's native size.
					qualityUpLabel.transform.FindChild("value").GetComponent<UISprite>().spriteName = "sharpText00" + originalEquipment.quality.ID;
					qualityUpLabel.transform.FindChild("value").GetComponent<UISprite>().MakePixelPerfect();
					qualityUpLabel.transform.FindChild("afterValue").GetComponent<UISprite>().spriteName = "sharpText00" + resultEquipment.quality.ID;
					qualityUpLabel.transform.FindChild("afterValue").GetComponent<UISprite>().MakePixelPerfect();
				}
				else
				{
					CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
					criAtomSourceCreator.CreateJINGLE("JIN_EQUIP_FAILED", false, true);
					failedIcon.gameObject.SetActive(true);
					successLabel.gameObject.SetActive(false);
					qualityUpLabel.transform.FindChild("value").GetComponent<UISprite>().spriteName = "sharpText00" + originalEquipment.quality.ID;
					qualityUpLabel.transform.FindChild("value").GetComponent<UISprite>().MakePixelPerfect();
					qualityUpLabel.transform.FindChild("afterValue").gameObject.SetActive(false);
					qualityUpLabel.transform.FindChild("arrow").gameObject.SetActive(false);
				}
			}

			nameLabel.text = resultEquipment.name;
			SetEquipmentLargeImage();
			lightBg.SetActive(showsSuccess);
			SetRarity(resultEquipment.rarity);
			// A stat row shows the arrow and new value only on a strict increase; an equal or
			// lower result keeps only the old value, e.g. intl 40 to 40 shows just 40.
			if (resultEquipment.intl > originalEquipment.intl)
			{
				intLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.intl);
				intLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Format("[00ffe4]{0}[-]", resultEquipment.intl);
			}
			else
			{
				intLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.intl);
				intLabel.transform.FindChild("afterValue").gameObject.SetActive(false);
				intLabel.transform.FindChild("arrow").gameObject.SetActive(false);
			}

			if (resultEquipment.men > originalEquipment.men)
			{
				menLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.men);
				menLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Format("[00ffe4]{0}[-]", resultEquipment.men);
			}
			else
			{
				menLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.men);
				menLabel.transform.FindChild("afterValue").gameObject.SetActive(false);
				menLabel.transform.FindChild("arrow").gameObject.SetActive(false);
			}

			if (resultEquipment.str > originalEquipment.str)
			{
				strLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.str);
				strLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Format("[00ffe4]{0}[-]", resultEquipment.str);
			}
			else
			{
				strLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.str);
				strLabel.transform.FindChild("afterValue").gameObject.SetActive(false);
				strLabel.transform.FindChild("arrow").gameObject.SetActive(false);
			}

			if (resultEquipment.vit > originalEquipment.vit)
			{
				vitLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.vit);
				vitLabel.transform.FindChild("afterValue").GetComponent<UILabel>().text = string.Format("[00ffe4]{0}[-]", resultEquipment.vit);
			}
			else
			{
				vitLabel.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[ffd200]{0}[-]", originalEquipment.vit);
				vitLabel.transform.FindChild("afterValue").gameObject.SetActive(false);
				vitLabel.transform.FindChild("arrow").gameObject.SetActive(false);
			}

			// With no result quality, the whole quality row is hidden.
			if (resultEquipment.quality != null)
			{
				qualityValue.spriteName = "sharpText00" + resultEquipment.quality.ID;
				qualityValue.MakePixelPerfect();
			}
			else
			{
				qualityLabel.SetActive(false);
			}

			// Only weapons get a category icon; other types hide it.
			if (resultEquipment.type == EquipmentType.EquipmentWeapon)
			{
				SetWeaponCategoryIcon(resultEquipment.weaponCategoryId);
			}
			else
			{
				weaponCategory.gameObject.SetActive(false);
			}

			UpdateBonus();
		}

		private void SetEquipmentLargeImage()
		{
			// The sprite spans the whole texture with a centre pivot, then the widget is forced to
			// 640 by 602 whatever the texture size.
			equipmentImage.sprite2D = Sprite.Create(largeTexture as Texture2D, new Rect(0f, 0f, largeTexture.width, largeTexture.height), new Vector2(0.5f, 0.5f));
			equipmentImage.SetDimensions(640, 602);
		}

		public void ClickedNext()
		{
			// The first pop removes this result view, and the header and footer are restored
			// before the second pop, whose returned object is the screen that started the attempt.
			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().HideHeaderAndFooter(false);
			GameObject gameObject = SceneController.GetInstance().PopPrefab(1);
			// That screen is given resultEquipment so the next attempt starts from the improved
			// item; if it has neither component, nothing is passed.
			if (gameObject.GetComponent<EquipmentGenerateEnhance>() != null)
			{
				gameObject.GetComponent<EquipmentGenerateEnhance>().RefreshBaseEquipment(resultEquipment);
			}
			else if (gameObject.GetComponent<EquipmentQualityUp>() != null)
			{
				gameObject.GetComponent<EquipmentQualityUp>().SetBaseEquipment(resultEquipment);
			}
		}

		public void ViewMoveInStart(GameObject go)
		{
			// The event is shared by all views, so only this object's own move-in is handled.
			if (go != base.gameObject)
			{
				return;
			}

			MyDebug.Log("showsSuccess========" + showsSuccess);
			if (showsSuccess)
			{
				SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.HeroCharacterBg);
			}
			else
			{
				SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.StartUp);
			}
		}

		public void OnDestroy()
		{
			// Unsubscribes only while the shared controller still exists, so teardown after it is
			// gone does not go through GetInstance.
			if (SceneController.sharedInstance != null)
			{
				SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
			}

			// Releases the texture this view used and drops the reference to it.
			Resources.UnloadAsset(largeTexture);
			largeTexture = null;
		}
	}

}
