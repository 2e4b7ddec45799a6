/*
 * Owned battle item with its type, amount and list position.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class PlayerBattleItem
    {
        public int id;

        public int item_type;

        public int m_item_id;

        public int amount;

        public object created_at;

        public int position;
    }
}
