/*
 * Display and progress data for one hunter quest sub group. It holds the map BGM, banner and boss
 * display resources, ordered map resources, and the ids of the opening, previous and current
 * quests.
 */
using System.Collections.Generic;

namespace Game.Api.Model.PlayerSignIn
{
    public class HunterQuestSubGroup
    {
        public string map_bgm_resource_name;

        public string name;

        public string boss_disp_name;

        public string bannar_image_name;

        public double boss_disp_resource_size_rate;

        public List<MapResource> map_resources;

        public string description;

        public string boss_disp_resurce_name;

        public int id;

        public int order;

        public int open_move_m_quest_id;

        public int before_m_quest_id;

        public int current_m_quest_id;
    }
}
