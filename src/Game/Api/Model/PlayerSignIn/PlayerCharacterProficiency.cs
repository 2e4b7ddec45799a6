/*
 * Proficiency for one weapon category: level, experience toward the next level, use count and
 * linked sword skill id.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class PlayerCharacterProficiency
    {
        public int id;

        public int m_weapon_category_id;

        public double proficiency;

        public int _lv;

        public int use_num;

        public int _to_next_lv_exp;

        public int _now_lv_exp;

        public int _max_lv;

        public int m_sword_skill_id;
    }
}
