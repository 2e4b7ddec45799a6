/*
 * Quest continue price and AP recovery price, with an id.
 */
using Game.BusinessEntities;

namespace Game.Api.Model.PlayerSignIn
{
    public class MApRecoveryContinueShop
    {
        public int quest_continue_price;

        public int ap_recovery_price;

        public int id;
    }
}
