/*
 * Updates the player's name and display comment on the server. The values the server returns are
 * copied into the cached player record, and then functionDel is called with the whole response.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using Game.MasterEntities;
using Game.Events;
using Game.GlobalData;
using UnityEngine;

namespace Game.BusinessEntities
{
    public class BELPlayerEditResponse : Game.Api.Model.Response
	{
        public Player player;
    }
    public class BELPlayerEditLogic : BELGeneralAPILogic
    {
        public string name = string.Empty;
        public string display_comment = string.Empty;
        public override void SendAPIRequest()
        {
            JsonData json = new JsonData();
            // A null name is sent as an empty string rather than as JSON null; display_comment is
            // sent as it stands.
            if(string.IsNullOrEmpty(name)) {
            	json["name"] = string.Empty;
            }else {
            	json["name"] = name;
            }
            json["display_comment"] = display_comment;
            string param = json.ToJson();
            
            StartCoroutine(APIs.Post<BELPlayerEditResponse>(APIs.SERVER_HOST + APIs.PLAYER_EDIT, param, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj){
        	var response = obj as BELPlayerEditResponse;
        	// If the cast fails, nothing is updated and functionDel is not called. The local copy
        	// is also skipped when the sign-in data or its player has not been loaded.
        	if(response != null) {
	        	if( PlayerData.playerSignInResponseData != null 
	        		&& PlayerData.playerSignInResponseData.player != null) 
	        	{
	        		PlayerData.playerSignInResponseData.player.display_comment = response.player.display_comment;
	        		PlayerData.playerSignInResponseData.player.name = response.player.name;
	        	}
	    		functionDel(true, obj);
    		}
		}
    }
}
