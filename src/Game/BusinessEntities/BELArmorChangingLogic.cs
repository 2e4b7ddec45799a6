using UnityEngine;
using LitJson;
using Game.Api.Model;
using Game.GlobalData;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;

/// <summary>
/// B LL armor changing logic. Player pushes this function and then check whether
/// there is error to come into the next view.
/// </summary>
namespace Game.BusinessEntities
{
	/// <summary>
	/// Sends an armor change and, on success, mirrors it into the local sign-in data.
	/// </summary>
	public class BELArmorChangingLogic:BELGeneralAPILogic
	{
		/// <summary>
		///Data need for updating is originalArmorId and armorId
		/// </summary>
		public int originalArmorId;
		public int armorId;
		/// <summary>
		/// -1 means the hero; any other value is a player NPC character id.
		/// </summary>
		public int characterId = -1;

		public BELArmorChangingLogic ()
		{
		}

		public override void SendAPIRequest ()
		{
			JsonData requestData = new JsonData ();
			requestData ["player_armor_id"] = armorId;
			if (characterId == -1) {
				// Hero requests are sent as character id 1 with type 1; NPC requests send the real
				// id with type 2.
				requestData ["character_id"] = 1;
				requestData ["character_type"] = 1;
			} else {
				requestData ["character_id"] = characterId;
				requestData ["character_type"] = 2;
			}
			string postString = requestData.ToJson ();
			MyDebug.Log (postString);
			StartCoroutine ( APIs.Post<Response> ( APIs.SERVER_HOST + APIs.UNIT_CHANGE_ARMOR , postString , HttpResponse ) );
		}

		/// <summary>
		/// Marks the old armor 0 and the new one 1 in the armor table; both ids must exist in
		/// player_armor_hb or the as-cast gives null and throws.
		/// </summary>
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			if (characterId == -1) {
				GlobalData.PlayerData.playerSignInResponseData.hero_character.player_armor_id = armorId;
			}else{
				(GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb[characterId] as PlayerNpcCharacter).player_armor_id=armorId;
			}
			(GlobalData.PlayerData.playerSignInResponseData.player_armor_hb[originalArmorId] as PlayeArmor)
					.status = 0;
			(GlobalData.PlayerData.playerSignInResponseData.player_armor_hb[armorId] as PlayeArmor)
					.status = 1;
			
			this.functionDel (true,null);
		}
	}

}
