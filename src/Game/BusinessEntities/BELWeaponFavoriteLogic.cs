/*
 * Registers or releases one player weapon as a favourite. isFavorite picks between two endpoints,
 * while the body always carries only player_weapon_id. On success the local weapon's is_favorite
 * flag is flipped and the reply goes to the callback.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BELWeaponFavoriteLogicResponse : Api.Model.Response
    {
    }

    public class BELWeaponFavoriteLogic : BELGeneralAPILogic {
        public int player_weapon_id;
        public bool isFavorite;
        
        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData ["player_weapon_id"] = player_weapon_id;

            string jsonString = jsonData.ToJson ();

            if (isFavorite)
            {
                base.StartCoroutine(APIs.Post<BELWeaponFavoriteLogicResponse>(
                    APIs.SERVER_HOST + APIs.WEAPON_FAVORITE_REGISTER,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            } else
            {
                base.StartCoroutine(APIs.Post<BELWeaponFavoriteLogicResponse>(
                    APIs.SERVER_HOST + APIs.WEAPON_FAVORITE_RELEASE,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            }

        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
			Api.Model.PlayerSignIn.PlayerWeapon weapon = GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb[player_weapon_id] as Api.Model.PlayerSignIn.PlayerWeapon;
            // Flips the flag instead of copying isFavorite, so the local flag ends up equal to
            // isFavorite only when it started as the opposite value; player_weapon_id must be a
            // key in player_weapon_hb.
            weapon.is_favorite = !weapon.is_favorite;
			functionDel(true, obj);
        }
    }
}
