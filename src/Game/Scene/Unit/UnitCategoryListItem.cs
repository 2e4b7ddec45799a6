/*
 * Shows one weapon category's proficiency as a list row (level, name from master data, icon) and
 * reports that proficiency through callBack when the row is clicked.
 */
using UnityEngine;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;

namespace Game.Scene.Unit
{
    public class UnitCategoryListItem : MonoBehaviour
    {
        [HideInInspector]
        public OnClickCallBack callBack;
        public UILabel Level;
        public UILabel Name;
        public UISprite Head;
        PlayerCharacterProficiency proficiencyObject;
        public delegate void OnClickCallBack(PlayerCharacterProficiency item);
        void Awake()
        {

        }

        /// <summary>
        /// Stores the proficiency for OnClick, then hides "backGround" when the category matches
        /// the signed-in hero's current weapon category and hides "selectedBg" otherwise.
        /// </summary>
        public void setData(PlayerCharacterProficiency proficiency)
        {
            proficiencyObject = proficiency;

            if (proficiency.m_weapon_category_id == PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id)
            {
                transform.FindChild("backGround").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("selectedBg").gameObject.SetActive(false);
            }
            
            Level.text = string.Format("Lv {0}",proficiency._lv.ToString());
            Name.text = (GlobalData.MasterData.weaponCategoryHb[proficiency.m_weapon_category_id] as Game.MasterEntities.MWeaponCategory).name;
            // Pads ids below 10 to two digits, so id 7 gives "skill_compose_07" and id 12 gives
            // "skill_compose_12".
            if (proficiency.m_weapon_category_id > 9)
            {
                Head.spriteName = string.Format("skill_compose_{0}", proficiency.m_weapon_category_id);
            }
            else
            {
                Head.spriteName = string.Format("skill_compose_0{0}", proficiency.m_weapon_category_id);
            }
        }

        /// <summary>
        /// Sends the proficiency stored by setData, or null if setData never ran; does nothing when
        /// no callback is assigned.
        /// </summary>
        public void OnClick()
        {
            if (callBack != null)
            {
                callBack(proficiencyObject);
            }
        }
    }
}
