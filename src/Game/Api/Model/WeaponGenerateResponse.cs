/*
 * Response that carries the generated weapon record in player_equipment.
 */
using Game.Api.Model.PlayerSignIn;

namespace Game.Api.Model
{
    public class WeaponGenerateResponse : Response
    {
        public PlayerWeapon player_equipment;
    }
}
