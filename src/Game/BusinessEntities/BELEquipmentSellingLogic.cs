/*
 * Sells a batch of owned items of one type. SendAPIRequest posts their ids, and the handler
 * removes each id from the matching table. It then reports the money gained to functionDel.
 */
using System.Collections.Generic;
using Game.Api;
using Game.GlobalData;
using Game.Scene;


namespace Game.BusinessEntities
{
	public class BELEquipmentSellingLogic: BELGeneralAPILogic
	{
		public List<int> _equipmentToBeSold;
		public EquipmentType _type;
		
		public class EquipmentSellPara
		{
			public int equipment_type;
			/// <summary>
			/// JsonMapper uses these field names as the JSON keys.
			/// </summary>
			public int[] player_equipment_id;
		}
		
		public override void SendAPIRequest ()
		{
			SellEquipments();
		}
		
		public void SellEquipments()
		{
			EquipmentSellPara para = new EquipmentSellPara();
			para.equipment_type = (int)_type;
			List<int> idList = new List<int>();
			// The list is copied into an array for the request body.
			foreach(int equipmentId in _equipmentToBeSold)
			{
				idList.Add(equipmentId);
			}
			int[] idArray = idList.ToArray();
			para.player_equipment_id = idArray;
			
			string json = LitJson.JsonMapper.ToJson(para);
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_SELL, json, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			switch(_type)
			{
				case EquipmentType.EquipmentWeapon:
				MyDebug.Log("selling weapon");
				foreach(int equipmentId in _equipmentToBeSold)
				{
					PlayerData.playerSignInResponseData.RemoveWeaponOfId(equipmentId);
				}
				break;
				
				case EquipmentType.EquipmentArmor:
				MyDebug.Log("selling armor");
				foreach(int equipmentId in _equipmentToBeSold)
				{
					PlayerData.playerSignInResponseData.RemoveArmorOfId(equipmentId);
				}
				break;
				
				case EquipmentType.EquipmentAccessory:
				foreach(int equipmentId in _equipmentToBeSold)
				{
					PlayerData.playerSignInResponseData.RemoveAccessoryOfId(equipmentId);
				}
				break;
				
				default:
				break;
				
			}
			
			// The gain is computed before money is overwritten. For example, 1200 held and 1500 in
			// the reply gives 300.
			int earnedMoney = ((BELEquipmentEvolutionLogicResponse)obj).player_money - PlayerData.playerSignInResponseData.player.money;
			PlayerData.playerSignInResponseData.player.money = ((BELEquipmentEvolutionLogicResponse)obj).player_money;

			functionDel(true, earnedMoney);
			
		}
	}
}
