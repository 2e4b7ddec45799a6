/*
 * Popup that shows a character's weapon category icon and level. setValue fills both with the same
 * two-digit sprite naming as the result screen, so id 3 gives skill_compose_03. The confirm button
 * and the AndroidPopupBackCheck callback both close it through SceneController.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;

namespace Game.Scene.Unit
{
    public class UnitEnhanceSkillMaxPopUp : MonoBehaviour
    {
        public UILabel level;
        public UISprite categoryImg;
        void Start()
        {
            UIEventListener.Get(transform.FindChild("ConfirmBtn").gameObject).onClick =
                OnConfirmBtnClick;
                NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject).EventListenerDleCallback = OnConfirmBtnClick;
        }

        public void setValue(BEPlayerCharacterInfo npcharacter)
        {
            if (npcharacter.weaponCategoryId > 9)
            {
                categoryImg.spriteName = string.Format("skill_compose_{0}", npcharacter.weaponCategoryId);
            }
            else
            {
                categoryImg.spriteName = string.Format("skill_compose_0{0}", npcharacter.weaponCategoryId);
            }
            level.text = npcharacter.weaponCategoryLevel.ToString();
        }

        void OnConfirmBtnClick(GameObject go)
        {
            SceneController.GetInstance().ClosePopup (false);
        }
    }

}
