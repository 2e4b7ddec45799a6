/*
 * Turns one friend-list record from the API into a BEFriendInfo for display. The static factory
 * first builds the main character from one of two source objects chosen by character_type, then
 * fills in its sword skill from master data and its weapon category levels. After that it copies
 * equipment, the friend flag, avatar ids and player fields from the record itself, and last builds
 * a readable last-login text.
 */
using Game.Api.Model.BattleResponse.Battle;
using Game.Language;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene;

namespace Game.BusinessEntities
{
    public class BEFriendInfo : BEPlayerInfo
    {
        /// <summary>
        /// Created first by the factory; every later step in the factory writes into this object.
        /// </summary>
        public BEPlayerCharacterInfo       mainCharacter;
        public bool isFriend;
        public int avatarHairId;
        public int avatarFaceId;

        /// <summary>
        /// A number followed by a localized unit: a last_time_value of 4 with type "hour" becomes
        /// "4" plus the hour unit text.
        /// </summary>
        public string time;  //最后登陆时间
        public int status;
        public int friendPoint;

        
        /// <summary>
        /// The factory does not set this, so it stays null after FriendInfoFromFriendListFriend.
        /// </summary>
        public BattlePlayerCharacter battle_info;

        public BEFriendInfo()
        {
        }

        static public BEFriendInfo FriendInfoFromFriendListFriend(BELFriendListFriend frienda)
        {
            const bool def = true;
            BEFriendInfo beFriend = new BEFriendInfo();

            // A character_type of 2 reads player_npc_character, and any other value reads
            // hero_character. The flag passed to the character factory is therefore true in this
            // branch and false in the other.
            if (frienda.character_type == 2)
            {
                beFriend.mainCharacter = BEPlayerCharacterInfo.CharacterInfoFromPlayerCharacter(frienda.player_npc_character, frienda.character_type==2);
                // The as cast leaves swordSkill null when the master entry is not an MSwordSkill.
                beFriend.mainCharacter.swordSkill = GlobalData.MasterData.swordSkillHb[frienda.player_npc_character.m_sword_skill_id] as MSwordSkill;

                //Level
                beFriend.mainCharacter.weaponCategoryLevel = frienda.player_npc_character._weapon_category_level;
                beFriend.mainCharacter.maxWeaponCategoryLevel = frienda.player_npc_character._max_weapon_category_level;

            }
            else
            {

                beFriend.mainCharacter = BEPlayerCharacterInfo.CharacterInfoFromPlayerCharacter(frienda.hero_character, frienda.character_type==2);
                beFriend.mainCharacter.weaponCategoryId = frienda.hero_character.m_weapon_category_id;
                // Runs before the level fields are assigned below, so those fields end up holding
                // the server's _weapon_category_level and _max_weapon_category_level.
                beFriend.mainCharacter.updateWeaponCategoryLevel(beFriend.mainCharacter.weaponCategoryId);
                beFriend.mainCharacter.swordSkill = GlobalData.MasterData.swordSkillHb[frienda.hero_character.m_sword_skill_id] as MSwordSkill;

                //Level
                beFriend.mainCharacter.weaponCategoryLevel = frienda.hero_character._weapon_category_level;
                beFriend.mainCharacter.maxWeaponCategoryLevel = frienda.hero_character._max_weapon_category_level;
                // Only this branch clears headName and sets the name from player_name; the other
                // branch keeps whatever the character factory put there.
                beFriend.mainCharacter.headName = string.Empty;
                beFriend.mainCharacter.name = frienda.player_name;
            }

            beFriend.mainCharacter.displayComment = frienda.display_comment;

            beFriend.mainCharacter.weapon = BEEquipment.EquipmentFromPlayerEquipmentAndType(frienda.player_weapon, EquipmentType.EquipmentWeapon);
            beFriend.mainCharacter.armor = BEEquipment.EquipmentFromPlayerEquipmentAndType(frienda.player_armor, EquipmentType.EquipmentArmor);
            beFriend.mainCharacter.accessory = BEEquipment.EquipmentFromPlayerEquipmentAndType(frienda.player_accessory, EquipmentType.EquipmentAccessory);

            beFriend.isFriend = frienda.is_friend == def;

            beFriend.avatarFaceId = frienda.m_avatar_face;
            beFriend.avatarHairId = frienda.m_avatar_hair;
            beFriend.name = frienda.player_name;
            beFriend.level = frienda._lv;
            beFriend.hp = frienda.hp;
            
            beFriend.id = frienda.player_id;
            beFriend.display_comment = frienda.display_comment;
            beFriend.status = frienda.status;
            beFriend.friendPoint = frienda.friend_point;
            
            string strTimeUnit = string.Empty;
            double dTime = frienda.last_time_value;
            // A day count of 3 or more is shown as 3 with the longer day unit, so 5 days and 3
            // days both give 3 plus Friend_Time_Day_UP. Fewer days keep their own value.
            if (frienda.last_time_type == "day" && frienda.last_time_value >= 3)
            {
                strTimeUnit = LanguageJP.Friend_Time_Day_UP;
                dTime = 3;
            }
            else if (frienda.last_time_type == "day")
            {
                strTimeUnit = LanguageJP.Friend_Time_Day;
            }
            else if (frienda.last_time_type == "hour")
            {
                strTimeUnit = LanguageJP.Friend_Time_Hour;
            }
            else
            {
                // Any other last_time_type, including unknown ones, is shown in minutes.
                strTimeUnit = LanguageJP.Friend_Time_Minute;
            }
            beFriend.time = dTime + strTimeUnit;
            return beFriend;
        }
    }
}
