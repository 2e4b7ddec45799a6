/*
 * Holds the fields of a medal exchange reply as parsed from JSON: the exchange entry's id, the
 * general item and amount it requires, the reward fields filled in on success, and the medal list.
 * BEMedalExchangeLogic posts the request and hands this object, unchanged, to its callback.
 */
using Game.Api.Model;

namespace Game.BusinessEntities
{
    public class BELMedalExchangeResponse : Api.Model.Response
    {
        public int id;
        public int m_required_general_item_id;
        public int required_amount;

        public string m_general_item_name;
        public string required_general_item_iamge_resource_name;

        //以下交換成功時変動
        public int reward_type;
        public int reward_id;
        public int reward_quantity;
        public int reward_level;
        public string reward_message;
        public string reward_title;
        public string reward_name;
        public string reward_image_resource_name;
        public string reward_description;
        public int after_medal_num;
        public int exchange_num;
        public int total_reward_quantity;
        public int after_player_exchanged_num;
        //----------

        public BELMedalListResponse medal_list;

    }
}
