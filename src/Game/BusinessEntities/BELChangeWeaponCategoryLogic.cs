/*
 * Posts a new weapon category for the hero and mirrors it locally. If the category really changed,
 * the hero's equipped weapon is taken off. The weapon's character link and status go to 0 and the
 * hero's weapon id is zeroed before the delegate gets success.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using Game.Scene;
namespace Game.BusinessEntities
{
    public class BELChangeWeaponCategoryLogic : BELGeneralAPILogic
    {
        public int mWeaponCategoryId;

        public override void SendAPIRequest()
        {
            LitJson.JsonData jsonBody = new LitJson.JsonData();
            jsonBody["m_weapon_category_id"] = mWeaponCategoryId;
            string bodyString = jsonBody.ToJson();

            MyDebug.Log(bodyString);
            
            StartCoroutine(APIs.Post<Response>(APIs.SERVER_HOST + APIs.CHANGE_WEAPON_CATEGORY, bodyString, HttpResponse));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            // When the hero already has this category, local data is left as it is and the
            // delegate still receives true.
            if (Game.GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id != mWeaponCategoryId)
            {
                Game.GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id = mWeaponCategoryId;

                int weaponId = Game.GlobalData.PlayerData.playerSignInResponseData.hero_character.player_weapon_id;
                // A weapon id of 0 or less is treated as nothing equipped, so there is nothing to
                // detach.
                if (weaponId > 0)
                {
                    PlayerWeapon playerWeapon = Game.GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb [weaponId] as PlayerWeapon;
                    playerWeapon._character_id = 0;
                    playerWeapon.status = 0;
                    Game.GlobalData.PlayerData.playerSignInResponseData.hero_character.player_weapon_id = 0;
                }
            }
            
			if (functionDel != null)
			{
				functionDel (true, null);
			}
        }
    }
}
