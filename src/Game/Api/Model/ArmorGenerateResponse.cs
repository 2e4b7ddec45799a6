/*
 * Response that carries one armor record in player_equipment, beside the base Response fields.
 */
using Game.Api.Model.PlayerSignIn;

namespace Game.Api.Model
{
    public class ArmorGenerateResponse : Response
    {
        public PlayeArmor player_equipment;
    }
}
