/*
 * Shows the outcome of an enhancement: before and after weapon category level, sword skill power,
 * the character's large image, a jingle, and a voice line chosen by success tier. A caller
 * supplies the original and result characters, the tier and the texture through
 * SetResultCharacter, which fills every widget. Start hides the header and footer, and the
 * continue button restores them. Continue pops this view and then either hands the result to the
 * UnitCompose found one level down (below max level) or pops two more views (at max). The move-in
 * handler sets the background, and OnDestroy releases the texture.
 */
using Game.Scene.Common;
using UnityEngine;
using Game.BusinessEntities;

namespace Game.Scene.Unit
{
    public class UnitEnhanceResult : MonoBehaviour
    {

        private BEPlayerCharacterInfo originalCharacter;
        BEPlayerCharacterInfo resultCharacter;
        public UISprite categoryExpBefore;
        public UISprite categoryExpAfter;

        public UILabel AttributeBefore;
        public UILabel AttributeAfter;
        public GameObject continueBtn ;

        public UI2DSprite characterImage;

        public UnitEnhanceType enhanceType;

        public UILabel unitCategory;
        public UILabel unitCategoryAfter;
        public UILabel unitCategoryLevel;
        public UILabel unitCategoryName;
        public UISprite unitCategoryImg;
        public UILabel SwordSkill;
        public GameObject levelUp;
        public GameObject success;
        private UnitEnhanceSuccessType successType;
        /// <summary>
        /// Used to build the character sprite and unloaded in OnDestroy.
        /// </summary>
        private Texture largeTexture;

        void Start()
        {
            // Without a shared SceneController, the continue click and move-in handler are never
            // attached.
            if (Common.SceneController.sharedInstance == null)
                return;
            Common.SceneController.GetInstance().HideHeaderAndFooter(true);
            UIEventListener.Get(continueBtn).onClick = UnitEnhanceContinue;
            AddMoveEventHandler();
        }

        /// <summary>
        /// 增加移入事件处理
        /// </summary>
        public void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += onViewMoveInStart;
        }

        /// <summary>
        /// 移除移入事件处理
        /// </summary>
        public void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= onViewMoveInStart;
        }

        /// <summary>
        /// 移入时处理
        /// </summary>
        /// <param name="go">Go.</param>
        public void onViewMoveInStart(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            Common.SceneController.GetInstance().SetMainBackgroundImageType(Common.MainBackGroundImageType.HeroCharacterBg, false);
        }

        public void SetResultCharacter(BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, UnitEnhanceSuccessType type, Texture texture)
        {
            originalCharacter = oc;
            resultCharacter = rc;
            successType = type;
            largeTexture = texture;

            //播放剑士录烧成成功1
            CriAtomSourceCreator source = new CriAtomSourceCreator();
            source.CreateJINGLE("JIN_CHARA_PRACTICE_SUCCESS1", false, true);

            Color png = new Color(223f / 255f, 190f / 255f, 16f / 255f);
            Color red = Color.red;
            unitCategoryLevel.text = resultCharacter.weaponCategoryLevel.ToString();
            // The level label gets its own color only while below the maximum.
            if (resultCharacter.weaponCategoryLevel < resultCharacter.maxWeaponCategoryLevel)
            {
                unitCategoryLevel.color = new Color(1, 210f / 255f, 16f / 255f);
            }

            // The sprite name is padded to two digits: id 7 gives skill_compose_07 and id 12 gives
            // skill_compose_12.
            if (resultCharacter.weaponCategoryId > 9)
            {
                unitCategoryImg.spriteName = string.Format("skill_compose_{0}", resultCharacter.weaponCategoryId);
            }
            else
            {
                unitCategoryImg.spriteName = string.Format("skill_compose_0{0}", resultCharacter.weaponCategoryId);
            }
            // At max level only the after ring is set, full and with the red sprite. Otherwise
            // each ring is filled to level over max, so 3 of 5 gives 0.6.
            if (resultCharacter.weaponCategoryLevel == resultCharacter.maxWeaponCategoryLevel)
            {
                categoryExpAfter.fillAmount = 1;
                categoryExpAfter.spriteName = "05_Unit_skillCircle_red";
            }
            else
            {
                categoryExpAfter.fillAmount = (float)resultCharacter.weaponCategoryLevel / (float)resultCharacter.maxWeaponCategoryLevel;
                categoryExpAfter.spriteName = "05_Unit_skillCircle_blue";
                categoryExpBefore.fillAmount = (float)originalCharacter.weaponCategoryLevel / (float)originalCharacter.maxWeaponCategoryLevel;
                categoryExpBefore.spriteName = "05_Unit_skillCircle_Yellow";
            }

            unitCategoryName.text = resultCharacter.weaponCategoryName;
            unitCategory.text = originalCharacter.weaponCategoryLevel.ToString();
            // A character without a sword skill counts as power 0.
            int after = (resultCharacter.swordSkill == null ? 0 : resultCharacter.swordSkill.power);
            AttributeAfter.text = TextFormatter.CommaSeperatedNumberFromInt(after);
            int before = (originalCharacter.swordSkill == null ? 0 : originalCharacter.swordSkill.power);
            AttributeBefore.text = TextFormatter.CommaSeperatedNumberFromInt(before);
            if (resultCharacter.swordSkill != null)
            {
                SwordSkill.gameObject.SetActive(true);
                SwordSkill.text = string.Format(Language.LanguageJP.EquipmentEnhance_SwordSkill, resultCharacter.swordSkill.name);
            }
            else
            {
                SwordSkill.gameObject.SetActive(false);
            }

            // A raised level shows the level-up banner. Otherwise the plain success banner shows
            // and the sword skill line is hidden even if a skill exists.
            if (resultCharacter.weaponCategoryLevel > originalCharacter.weaponCategoryLevel)
            {
                levelUp.SetActive(true);
                success.SetActive(false);
            }
            else
            {
                levelUp.SetActive(false);
                success.SetActive(true);
                SwordSkill.gameObject.SetActive(false);
            }

            unitCategory.text = originalCharacter.weaponCategoryLevel.ToString();
            unitCategoryAfter.text = resultCharacter.weaponCategoryLevel.ToString();

            SetCharacterImage();


            // The cue is the lowercased voice name plus "_com" and a tier suffix, while the sheet
            // keeps the name's case. For example, "Abc" with BigSuccess gives cue "abc_com_0003"
            // and sheet "VO_Abc_com". An unmatched tier leaves the cue without a suffix.
            if (!string.IsNullOrEmpty(originalCharacter.character_voice_resource_name))
            {
                string cue = originalCharacter.character_voice_resource_name.ToLower();
                cue += "_com";

                string sheet = "VO_" + originalCharacter.character_voice_resource_name + "_com";

                switch (successType)
                {
                    case UnitEnhanceSuccessType.NormalSuccess:
                        cue += "_0002";
                        break;
                    case UnitEnhanceSuccessType.BigSuccess:
                        cue += "_0003";
                        break;
                    case UnitEnhanceSuccessType.SuperSuccess:
                        cue += "_0004";
                        break;
                    default:
                        break;
                }

                new CriAtomSourceCreator().CreateVoice(cue, sheet);
            }
        }

        private void SetCharacterImage()
        {
            // The sprite covers the whole texture with a centered pivot, and the widget is then
            // set to a fixed 867 by 822.
            characterImage.sprite2D = Sprite.Create(largeTexture as Texture2D, new Rect(0, 0, largeTexture.width, largeTexture.height), new Vector2(0.5f, 0.5f));
            characterImage.SetDimensions(867, 822);
        }

        /// <summary>
        /// Maps the success tier to a title and shows the popup only while the result is below max
        /// level.
        /// </summary>
        private void PopupWithSuccessType()
        {
            string typeText = string.Empty;
            switch (successType)
            {
                case UnitEnhanceSuccessType.NormalSuccess:
                    typeText = Language.LanguageJP.EquipmentSucceed_Title;
                    break;
                case UnitEnhanceSuccessType.BigSuccess:
                    typeText = Language.LanguageJP.EquipmentBigSucceed_Title;
                    break;
                case UnitEnhanceSuccessType.SuperSuccess:
                    typeText = Language.LanguageJP.EquipmentSuperSucceed_Title;
                    break;
                default:
                    break;
            }
            if (resultCharacter.weaponCategoryLevel < resultCharacter.maxWeaponCategoryLevel)
            {
                SceneController.GetInstance().ShowMessagePopup(PopupType.TopLabelAndBottomOneButton, "Success",
                     typeText, SuccessPopupCallback, null, false);
            }
        }

        /// <summary>
        /// Builds the max-level popup filled from the result character and pushes it centered at
        /// unit scale.
        /// </summary>
        private void UnitComposeMaxLvPopUp()
        {
            GameObject popupPrefab = Instantiate(Resources.Load("prefab/EnhanceSkillMaxPopUp")) as GameObject;
            UnitEnhanceSkillMaxPopUp lvMaxPopup = popupPrefab.GetComponent<UnitEnhanceSkillMaxPopUp>();
            lvMaxPopup.setValue(resultCharacter);
            SceneController.GetInstance().PushInWindowPopup(popupPrefab, Vector3.zero, Vector3.one, null,false);
        }
        private void SuccessPopupCallback(PopupButtonType buttonType)
        {
            SceneController.GetInstance().ClosePopup(false);
        }
        public void UnitEnhanceContinue(GameObject button)
        {
            Common.SceneController.GetInstance().PopPrefab(1);
            Common.SceneController.GetInstance().HideHeaderAndFooter(false);
            RemoveMoveEventHandler();
            // Below max, the second pop returns the object whose UnitCompose takes the result as
            // its new base. At max, two views are popped instead.
            if (resultCharacter.weaponCategoryLevel < resultCharacter.maxWeaponCategoryLevel)
            {
                GameObject unitComposeObj = Game.Scene.Common.SceneController.GetInstance().PopPrefab(1);
                UnitCompose ms = unitComposeObj.GetComponent<UnitCompose>();
                ms.SetBaseUnit(resultCharacter);
            }
            else
            {
                Common.SceneController.GetInstance().PopPrefab(1);
                Common.SceneController.GetInstance().PopPrefab(1);
            }
        }
        void OnDestroy()
        {
            // The texture is released before the SceneController check, so it is unloaded even
            // when the shared instance is gone.
            Resources.UnloadAsset(largeTexture);
            largeTexture = null;
            if (Common.SceneController.sharedInstance == null)
                return;
            RemoveMoveEventHandler();
        }
        void Update()
        {
        }
    }
}
