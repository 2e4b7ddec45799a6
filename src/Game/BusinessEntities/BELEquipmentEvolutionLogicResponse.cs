/*
 * Reply to the equipment evolve request: the player's money plus fields for an evolved weapon,
 * accessory or armor.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene;
using LitJson;

namespace Game.BusinessEntities
{
	public class BELEquipmentEvolutionLogicResponse : Response
	{
        public int player_money;
        public PlayerWeapon player_weapon;
        public PlayerAccessory player_accessory;
        public PlayeArmor player_armor;

	}
}
