/*
 * Quest stage display and progress data. It holds lock and new flags, stamina cost, elemental, key
 * item counts, and the place image with relative x and y rates. It also holds a list of
 * per-requirement progress.
 */
using System.Collections.Generic;

namespace Game.Api.Model.PlayerSignIn
{
    public class Stage
    {
        public bool is_lock;

        public string name;

        /// <summary>
        /// Defaults to -1 rather than 0.
        /// </summary>
        public int clear_limit_seconds = -1;

        public string clear_limit_seconds_text;

        public int quest_order;

        public string place_image_resource_name;

        public int m_end_story_id;

        public bool is_new;

        public int required_stamina;

        public int m_start_story_id;

        public string last_limit_seconds_text;

        public int m_elemental_id;

        public List<StageProgress> stage_progress;

        public int place_image_disp_address_id;

        public int m_quest_id;

        public int m_quest_key_item_id;

        public int battle_num;

        public int player_key_item_num;

        public object end_at;

        public double place_image_disp_address_x_rate;

        public double place_image_disp_address_y_rate;

        public int m_hunter_quest_sub_group_map_resource_order_num;
      
        public object lock_at;

        public string unlock_description;
    }
}
