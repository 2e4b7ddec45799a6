/*
 * Progress toward one stage requirement: current and required hunt counts, clear flag, requirement
 * id and type. It also carries image and description data for the special-attack weapon.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class StageProgress
    {
        public int current_num;

        public int required_type;

        public int required_hunt_num;

        public int required_id;

        public bool is_clear;

        public string image_resource_name;

        public int m_elemental_id;

        public int sp_attack_weapon_image_resource_type;

        public string sp_attack_weapon_image_resource_name;

        public string sp_attack_weapon_description;

        public string required_name;

        public int hunt_point;
    }
}
