/*
 * Creates a new player by posting the chosen name, gacha id, avatar type, sex, element and weapon
 * category as JSON with needResent set. The parsed BELPlayerSignupResponse, which holds the new
 * player id and the is_created flag, is passed to functionDel unchanged and always as a success.
 */
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using LitJson;

namespace Game.BusinessEntities{
	public class BELPlayerSignupResponse : Game.Api.Model.Response{
		public string player_id;
		public bool is_created;
	}
	public class BELPlayerSignupLogic : BELGeneralAPILogic {
		public string name;
		public int get_gacha_id;
		public int avatar_type;
		public int sex;
		public int m_elemental_id;
		public int m_weapon_category_id;

		public override void SendAPIRequest(){
			needResent = true;
			JsonData json = new JsonData ();
			json ["name"] = name;
			json ["get_gacha_id"] = get_gacha_id;
			json ["avatar_type"] = avatar_type;
			json ["sex"] = sex;
			json ["m_elemental_id"] = m_elemental_id;
			json ["m_weapon_category_id"] = m_weapon_category_id;		
			var param = json.ToJson ();
			MyDebug.Log("signup::" + param);
			StartCoroutine(APIs.Post<BELPlayerSignupResponse>(APIs.SERVER_HOST + APIs.PLAYER_SIGNUP, param, HttpResponse));
		}

		public override void UpdateLocalDataAndCallDelegateFunction(object obj){
				functionDel (true, obj);
		}
	}
}
