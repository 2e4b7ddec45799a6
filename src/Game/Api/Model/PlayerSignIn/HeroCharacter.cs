/*
 * Hero character record with stats, level and experience, appearance ids, and the ids of the
 * equipped weapon, armor and accessory. The equipment getters and the party position lookup read
 * the global PlayerData.playerSignInResponseData. They return useful results only after sign-in
 * data has been stored there.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
    public class HeroCharacter
    {
        public int _cost;

        public int cost;

        public int m_voice_id;

        public int player_armor_id;

        public int _int;

        public int m_avator_face;

        /// <summary>
        /// ゲーム開始時に取得する武器種カテゴリ ソードスキルID
        /// </summary>
        public int m_sword_skill_id;

        public int m_hero_grow_pattern_id;

        public object created_at;

        public int m_elemental_id;

        public int _str;

        public int sex;

        public int _vit;

        public int _max_lv;

        public int _men;

        public int exp;

        public int m_avator_hair;

        public int player_weapon_id;

        public int player_accessory_id;

        public int _now_lv_exp;

        public int _to_next_lv_exp;

        public int _lv;

        public int _hp;

        /// <summary>
        /// ゲーム開始時に取得する武器種カテゴリ 習熟度レベル
        /// </summary>
        public int _weapon_category_level;

        /// <summary>
        /// ゲーム開始時に取得する武器種カテゴリID
        /// </summary>
        public int m_weapon_category_id;

        public int _max_weapon_category_level;

        public int like_point;

        public int m_avatar_type_id;

        /// <summary>
        /// Scans player_party_detail_hb and returns the position of the first entry whose type is
        /// 0. Hashtable order is unspecified, so with several type-0 entries the one chosen is not
        /// fixed. No match returns -1.
        /// </summary>
        public int getPartyPosition()
        {


            // Requires the sign-in response and its party detail table to be present.
            foreach (System.Collections.DictionaryEntry d in  PlayerData.playerSignInResponseData.player_party_detail_hb) {
                PlayerPartyDetail pd = d.Value as PlayerPartyDetail;
                if (pd.type == 0) {
                    return pd.position;
                }
            }
            return -1; //　元からありえないはず
        }

        /// <summary>
        /// Looks up player_weapon_id in the sign-in weapon table. It returns null when the
        /// response, the table or the entry is missing, or when the entry is not a PlayerWeapon.
        /// </summary>
        public PlayerWeapon GetPlayerWeapon()
        {

            PlayerWeapon weapon = null;

            PlayerSignInResponseData response = PlayerData.playerSignInResponseData;
            if (response != null) {
                System.Collections.Hashtable hash = response.player_weapon_hb;
                if (hash != null) {
                    weapon = hash[player_weapon_id] as PlayerWeapon;
                }
            }

            return weapon;
        }

        /// <summary>
        /// Same lookup pattern as GetPlayerWeapon, using player_armor_id and the armor table.
        /// </summary>
        public PlayeArmor GetPlayeArmor()
        {

            PlayeArmor armor = null;

            PlayerSignInResponseData response = PlayerData.playerSignInResponseData;
            if (response != null) {
                System.Collections.Hashtable hash = response.player_armor_hb;
                if (hash != null) {
                    armor = hash[player_armor_id] as PlayeArmor;
                }
            }

            return armor;
        }

        /// <summary>
        /// Same lookup pattern as GetPlayerWeapon, using player_accessory_id and the accessory
        /// table.
        /// </summary>
        public PlayerAccessory GetPlayerAccessory()
        {

            PlayerAccessory accessory = null;
            PlayerSignInResponseData response = PlayerData.playerSignInResponseData;
            if (response != null) {
                System.Collections.Hashtable hash = response.player_accessory_hb;
                if (hash != null) {
                    accessory = hash[player_accessory_id] as PlayerAccessory;
                }
            }

            return accessory;
        }

        public MSwordSkill GetMSwordSkill()
        {
            MSwordSkill skill = null;

            return skill;
        }


        public int GetLevel()
        {

            return 1;
        }

        public int GetExperience()
        {

            return 1;
        }

        public int GetNextLevelExperience()
        {

            return 1;
        }

        public int GetMaxLevel()
        {

            return -1;
        }

        public double GetMastery()
        {
            double weapon_categroy_level = -1;

            return weapon_categroy_level;
        }

        public int GetStrength()
        {

            return 1;
        }

        public int GetIntelligence()
        {

            return 1;
        }

        public int GetMental()
        {

            return 1;
        }

        public int GetVital()
        {

            return 1;
        }
    }
}
