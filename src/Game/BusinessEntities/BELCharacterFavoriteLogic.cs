/*
 * Registers or releases an NPC character as a favorite through one of two endpoints, chosen by
 * isFavorite. On reply the local is_favorite flag is flipped, not set from isFavorite. It
 * therefore matches the request only if it started as the opposite value. The delegate always gets
 * true.
 */
using LitJson;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.PlayerSignIn;
using Game.Scene;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
public class BELCharacterFavoriteLogicResponse : Response
{
}
public class BELCharacterFavoriteLogic : BELGeneralAPILogic
{
    public int player_npc_character_id;
    public bool isFavorite;

	public override void SendAPIRequest ()
	{
		LitJson.JsonData jsonBody = new LitJson.JsonData();
        jsonBody["player_npc_character_id"] = player_npc_character_id;
        string bodyString = jsonBody.ToJson();
        if (isFavorite)
        {
            StartCoroutine(APIs.Post<BELWeaponFavoriteLogicResponse>(APIs.SERVER_HOST + APIs.CHARACTER_FAVORITE_REGISTER, bodyString, HttpResponse));
        }
        else
        {
		    StartCoroutine(APIs.Post<BELWeaponFavoriteLogicResponse>(APIs.SERVER_HOST + APIs.CHARACTER_FAVORITE_RELEASE, bodyString, HttpResponse));
        }
	}

    public override void UpdateLocalDataAndCallDelegateFunction(object obj)
    {
        // The character must exist in the table: a missing id gives null here and the next line
        // throws.
        PlayerNpcCharacter playerNpcCharacter = PlayerData.playerSignInResponseData.player_npc_character_hb[player_npc_character_id] as PlayerNpcCharacter;
        playerNpcCharacter.is_favorite = !playerNpcCharacter.is_favorite;

		functionDel(true, obj);
    }
}
}
