/*
 * Builds character records for one NPC companion or for the player's hero, using the sign-in
 * response and the master tables held in GlobalData. CharacterInfoFromID finds the raw record and
 * passes it to CharacterInfoFromPlayerCharacter. That method copies stats, levels and equipment,
 * and resolves names, rarity, skills and voice resources through chains of master-table lookups.
 * BEPlayerInfoManager combines these records into a list of NPCs, per-party member lists sorted by
 * partyPosition, and a fixed five-slot list of parties. Slots with no party are filled with a
 * hero-only party. Each factory call creates a new instance, so the sign-in and master data must
 * already be loaded before any method here runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
	/// <summary>
	/// player 对应npc 与自定义角色
	/// </summary>
	public class BEPlayerCharacterInfo : BEBusinessEntity, IComparable
	{
        /// <summary>
        /// （npc）角色名字（如：勇者）
        /// </summary>
        public string headName;
        /// <summary>
        /// Only the hero path sets this, from the account's display_comment, so NPC records leave
        /// it null.
        /// </summary>
        public string displayComment;

        /// <summary>
        ///恢复使用
        /// </summary>
        public int cost = 1;
        /// <summary>
        /// 主角使用
        /// 人物类型的id
        /// </summary>
        public int m_avatar_type_id;
        /// <summary>
        /// 资源名
        /// </summary>
        public string avatar_resource_name;

        /// <summary>
        /// 是否被喜爱
        /// </summary>
        public bool is_favorite;

        /// <summary>
        /// Both build paths overwrite currentExp, nextLvExp, currentLv and maxLv from the server
        /// record, so these initial values only remain on an instance made with the bare
        /// constructor.
        /// </summary>
        public int currentExp = 10;

        public int nextLvExp = 100;

        public int currentLv = 1;

        public int maxLv = 5;

        public List<Game.Api.Model.BattleResponse.Player.BattleAttachedEffect> attachedEffect;

        /// <summary>
        /// The constructor creates this list and the factory clears and refills it. NPCs take up to
        /// three skills from their own skill ids, and the hero takes them from the equipped
        /// accessory's master row. On the NPC path a failed lookup is logged and the null is still
        /// added, so entries can be null.
        /// </summary>
        public List<Game.MasterEntities.MUnitSkill> unitSkills;

        /// <summary>
        /// For NPCs this comes from the character kind row's sex_type, and for the hero it comes
        /// from the hero record.
        /// </summary>
        public int sex;
        /// <summary>
        /// 是新同伴
        /// </summary>
        public bool is_new;
        /// <summary>
        /// english_name and longName are only filled on the NPC path.
        /// </summary>
        public string english_name;
        public string longName;
        /// <summary>
        /// 通过Ca抽取获得=true
        /// </summary>
        public bool is_pickup;

        /// <summary>
        /// 角色情景台词
        /// </summary>
        public string character_voice_resource_name; 
        /// <summary>
        /// This is copied as a raw string from the character kind row. It is only filled for NPCs.
        /// </summary>
        public string character_voice_comment_numbers;

        /// <summary>
        /// 获得角色台词
        /// </summary>
        public string gacha_voice_resource_name;

        /// <summary>
        /// Resolved from elementalHb using the record's m_elemental_id; an entry of another type
        /// becomes null through the as cast.
        /// </summary>
        public Game.MasterEntities.MElemental elemental;
		
		/// <summary>
		/// For NPCs the level first comes from the record and is then replaced by a matching
		/// proficiency entry. For the hero, updateWeaponCategoryLevel fills the id, name, level,
		/// max level and both exp fields together.
		/// </summary>
		public int weaponCategoryId;
		
		public string weaponCategoryName;
		
		public int weaponCategoryLevel;
		
		public int maxWeaponCategoryLevel;
		
		public int weaponCategoryExp;
		
		/// <summary>
		/// This holds the proficiency entry's _to_next_lv_exp, just as nextLvExp does for the
		/// character level.
		/// </summary>
		public int weaponCategoryTotalExp;
        /// <summary>
        /// 能否限界突破:-1為node、0为不能、大于0表示 完成限界而个数
        /// </summary>
		public int unlimited_num;
		/// <summary>
		/// 角色生命
		/// </summary>
		public int hp;
		
		/// <summary>
		/// str, vit, men and intl are the unequipped base values; the GetSTR/GetVIT/GetMEN/GetINT
		/// methods add the equipment on top.
		/// </summary>
		public int str;
		
		public int vit;
		
		public int men;
		
		public int intl;
		/// <summary>
		/// 剑豪技
		/// </summary>
		public Game.MasterEntities.MSwordSkill swordSkill;

		/// <summary>
		/// 武器
		/// </summary>
		public BEEquipment weapon;
		
		/// <summary>
		/// armor and accessory stay null when that slot is empty. The stat getters then add 0 for
		/// the slot.
		/// </summary>
		public BEEquipment armor;
		
		public BEEquipment accessory;
		
		/// <summary>
		/// For NPCs this is the master NPC character's m_character_kind_id. For the hero it is
		/// int.Parse of the avatar type name, which throws FormatException if the name is not
		/// numeric.
		/// </summary>
		public int characterKindId;
		
		/// <summary>
		/// On the NPC path this equals masterId (both come from m_npc_character_id). The hero path
		/// leaves it 0.
		/// </summary>
		public int npcCharacterId;

        public int npcCharacterTypeId;
		/// <summary>
        /// 基本星数
		/// </summary>
		public int base_rarity_num;
		/// <summary>
		/// The leader skill id and the awaked counts are copied only for NPCs.
		/// </summary>
		public int m_leader_skill_id;
		public int awaked_num;
		public int max_awaked_num;
		
		public int like_point;
		
		/// <summary>
		/// Set first in the factory. updateWeaponCategoryLevel returns at once when this is true,
		/// and IndexOfCharacterInList uses false to find the hero when called with characterId -1.
		/// </summary>
		public bool isNPC;

        /// <summary>
        /// 出售Npc的价格
        /// </summary>
        public int sellPrice;
        /// <summary>
        /// 卖出获得T卷数量
        /// </summary>
        public int medalNum;
        /// <summary>
        /// This is the position that counts as party leader. PartyInfoForPartyId gives it to the
        /// hero in a hero-only party, and its forQuest mode moves the member at this position to
        /// the front.
        /// </summary>
        public static int partyLeaderPosition = 0;
        /// <summary>
        /// Passes the base character first and this instance second to
        /// BLLCharacterPrdicate.EnhanceExpForBaseAndSub, so this instance is the sub side of that
        /// calculation.
        /// </summary>
        public int GetEnhanceExpForBase(BEPlayerCharacterInfo baseCharacter)
        {
           return BLLCharacterPrdicate.EnhanceExpForBaseAndSub( baseCharacter,this);
        }
        /// <summary>
        /// Debug players also get npcCharacterId appended; for example headName "X", name "Y" and
        /// id 12 give "XY12" instead of "XY".
        /// </summary>
        public string getHeadNameAndShortName()
        {
            if (Game.GlobalData.PlayerData.is_debug_player)
            {
                return headName + name + npcCharacterId;
            }
            return headName + name;
        }

        /// <summary>
        /// Adds each equipped piece's str to the base str, and an empty slot adds 0. Example: base
        /// 10, weapon 5, armor 2 and no accessory give 17.
        /// </summary>
        public int GetSTR()
        {
            int str_ = str + (armor == null ? 0 : armor.str) + (accessory == null ? 0 : accessory.str);
            if (weapon != null)
                str_ += weapon.str;
            return str_;
        }
        /// <summary>
        /// Uses the same summing pattern as GetSTR, applied to vit.
        /// </summary>
        public int GetVIT()
        {
            int vit_ = vit + (armor == null ? 0 : armor.vit) + (accessory == null ? 0 : accessory.vit);
            if (weapon != null)
                vit_ += weapon.vit;
            return vit_;
        }
        /// <summary>
        /// Uses the same summing pattern as GetSTR, applied to men.
        /// </summary>
        public int GetMEN()
        {
            int men_ = men + (armor == null ? 0 : armor.men) + (accessory == null ? 0 : accessory.men);
            if (weapon != null)
                men_ += weapon.men;
            return men_;
        }
        /// <summary>
        /// Uses the same summing pattern as GetSTR, applied to intl.
        /// </summary>
        public int GetINT()
        {
            int int_ = intl + (armor == null ? 0 : armor.intl) + (accessory == null ? 0 : accessory.intl);
            if (weapon != null)
                int_ += weapon.intl;
            return int_;
        }
        /// <summary>
        /// Unlike the other stat getters, this returns base hp only; equipment adds nothing here.
        /// </summary>
        public int GetHp()
        {
            int hp_ = hp;            
            return hp_;
        }

        /// <summary>
        /// Both values stay -1 unless PartyInfoForPartyId sets them. The index is the party's
        /// serial_number, and hero-only parties keep -1 for both.
        /// </summary>
        public int belongsPlayerPartyId = -1;
        public int belongsPlayerPartyIndex = -1;

        /// <summary>
        /// A value of -1 means not in a party, which is what isAlreadyInParty tests. The factory
        /// sets it from the record's getPartyPosition, and PartyInfoForPartyId overwrites it with
        /// the detail row's position.
        /// </summary>
        public int partyPosition = -1;
        public bool isAlreadyInParty()
        {
            return partyPosition != -1;
        }

        /// <summary>
        /// Orders characters by partyPosition, ascending, and is what List.Sort uses in
        /// PartyInfoForPartyId. Equal positions return 0. A null argument or one of another type
        /// causes a NullReferenceException, which is caught and rethrown as a plain Exception with
        /// the same message.
        /// </summary>
        public int CompareTo(object obj)
        {
            try
            {
                BEPlayerCharacterInfo info = obj as BEPlayerCharacterInfo;
                if (this.partyPosition > info.partyPosition)
                    return 1;
                if (this.partyPosition == info.partyPosition)
                    return 0;
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// unitSkills is created here so the factory can call Clear on it without a null check.
        /// </summary>
        public BEPlayerCharacterInfo()
        {
            unitSkills = new List<Game.MasterEntities.MUnitSkill>();
        }

        /// <summary>
        /// Characters the info from player character V2.
        /// </summary>
        /// <returns>The info from player character.</returns>
        /// <param name="playerOrNPCCharacter">Player or NPC character.</param>
        public static BEPlayerCharacterInfo CharacterInfoFromPlayerCharacter(object playerOrNPCCharacter, bool isNPC = true)
        {
            // playerOrNPCCharacter must be a PlayerNpcCharacter when isNPC is true and a
            // HeroCharacter otherwise. Both are read through an as cast, so the wrong type yields
            // null. isNPC is stored first because updateWeaponCategoryLevel checks it on the hero
            // path.
            BEPlayerCharacterInfo characterInfo = new BEPlayerCharacterInfo();
            characterInfo.isNPC = isNPC;
            
            if (isNPC)
            {
                Game.Api.Model.PlayerSignIn.PlayerNpcCharacter npcCharacter = playerOrNPCCharacter as Game.Api.Model.PlayerSignIn.PlayerNpcCharacter;
                characterInfo.cost = npcCharacter._cost;
                characterInfo.id = npcCharacter.id;
                characterInfo.masterId = npcCharacter.m_npc_character_id;
                // headName, longName, name, sex and rarity all come from the character kind row
                // keyed by the master NPC character's m_character_kind_id. Rarity takes one more
                // step, through the kind's m_rarity_id into npcCharacterRarityHb.
                characterInfo.headName = ((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).head_name;
                characterInfo.longName = ((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).long_name;
                characterInfo.name = ((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).name;
                characterInfo.english_name = npcCharacter.GetNpcCharacterEnglishName();
                characterInfo.like_point = npcCharacter.like_point;
                characterInfo.rarity = ((MNpcCharacterRarity)GlobalData.MasterData.npcCharacterRarityHb[((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).m_rarity_id]).rarity_num;
                characterInfo.elemental = GlobalData.MasterData.elementalHb[npcCharacter.GetMNpcCharacter().m_elemental_id] as MElemental;
                characterInfo.weaponCategoryId = GlobalData.MasterData.GetMNpcCharacter(characterInfo.masterId).m_weapon_category_id;
                // This level from the record holds only until the proficiency scan below finds a
                // matching entry and replaces it.
                characterInfo.weaponCategoryLevel = npcCharacter._weapon_category_level;
                characterInfo.sex = ((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).sex_type;
                characterInfo.weaponCategoryId = npcCharacter.GetMNpcCharacter().m_weapon_category_id;
                characterInfo.weaponCategoryName = ((MWeaponCategory)GlobalData.MasterData.weaponCategoryHb[npcCharacter.GetMNpcCharacter().m_weapon_category_id]).name;
                characterInfo.characterKindId = npcCharacter.GetMNpcCharacter().m_character_kind_id;
                characterInfo.is_pickup = npcCharacter.is_pickup;
                characterInfo.is_new = npcCharacter.is_new;
                characterInfo.currentExp = npcCharacter._now_lv_exp;
                characterInfo.currentLv = npcCharacter._lv;
                characterInfo.maxLv = npcCharacter._max_lv;
                characterInfo.nextLvExp = npcCharacter._to_next_lv_exp;
                // base_rarity_num comes from the player's record, while rarity comes from the
                // master rarity table. The two are stored separately.
                characterInfo.base_rarity_num = npcCharacter.base_rarity_num;


                characterInfo.m_leader_skill_id = npcCharacter.m_leader_skill_id;
                characterInfo.awaked_num = npcCharacter.awaked_num;
                characterInfo.max_awaked_num = npcCharacter.max_awaked_num;
                characterInfo.unlimited_num = npcCharacter.unlimited_num;
                characterInfo.hp = npcCharacter._hp;
                characterInfo.str = npcCharacter._str;
                characterInfo.vit = npcCharacter._vit;
                characterInfo.intl = npcCharacter._int;
                characterInfo.men = npcCharacter._men;
                characterInfo.npcCharacterId = npcCharacter.m_npc_character_id;
                characterInfo.npcCharacterTypeId = GlobalData.MasterData.GetMNpcCharacter(characterInfo.masterId).m_npc_character_type_id;
                characterInfo.is_favorite = npcCharacter.is_favorite;


                // The avatar resource name is resolved through the master character kind, found
                // again by masterId.
                int characterKindId = GlobalData.MasterData.GetMNpcCharacter(characterInfo.masterId).m_character_kind_id;
                MCharacterKind characterKindMaster = GlobalData.MasterData.characterKindHb[characterKindId] as MCharacterKind;
                characterInfo.avatar_resource_name = characterKindMaster.avatar_resource_name;

                // Each equipment slot is converted only when the record has that item. Otherwise
                // the field stays null.
                if (npcCharacter.GetPlayerWeapon() != null)
                {
                    characterInfo.weapon = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        npcCharacter.GetPlayerWeapon(),
                         Game.Scene.EquipmentType.EquipmentWeapon);
                }

                if (npcCharacter.GetPlayeArmor() != null)
                {
                    characterInfo.armor = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        npcCharacter.GetPlayeArmor(),
                        Game.Scene.EquipmentType.EquipmentArmor);
                }

                if (npcCharacter.GetPlayerAccessory() != null)
                {
                    characterInfo.accessory = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        npcCharacter.GetPlayerAccessory(),
                        Game.Scene.EquipmentType.EquipmentAccessory);
                }
                // Scans every NPC proficiency entry for the one whose player_npc_character_id
                // equals this record's id, and takes the first match. With no match, the record's
                // weapon category level stays and the max level and both exp fields remain 0.
                foreach (DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb)
                {
                    Game.Api.Model.PlayerSignIn.PlayerNpcCharacterProficiency o = de.Value as Game.Api.Model.PlayerSignIn.PlayerNpcCharacterProficiency;
                    if (o.player_npc_character_id == characterInfo.id)
                    {
                        characterInfo.weaponCategoryLevel = o._lv;
                        characterInfo.maxWeaponCategoryLevel = o._max_lv;
                        characterInfo.weaponCategoryExp = o._now_lv_exp;
                        characterInfo.weaponCategoryTotalExp = o._to_next_lv_exp;
                        break;
                    }
                }

                    // Matches master rows by sword skill id against the one stored on the player's
                    // NPC record. The first hit wins; with no hit swordSkill stays null.
                    // GetCharactersList overwrites this value afterwards.
                    foreach (DictionaryEntry de in Game.GlobalData.MasterData.npcSwordSkillProficiencyHb)
                {
                    MNpcSwordSkillProficiency o = de.Value as MNpcSwordSkillProficiency;
                    if (o.m_sword_skill_id == npcCharacter.m_sword_skill_id)
                    {
                        characterInfo.swordSkill = GlobalData.MasterData.swordSkillHb[o.m_sword_skill_id] as MSwordSkill;
                        break;
                    }
                }
                // Both values come from the NPC's rarity row. sellPrice is the row's sell_price
                // multiplied by currentLv, so currentLv must already be set from the record; for
                // example sell_price 200 at level 15 gives 3000.
                characterInfo.medalNum = ((MNpcCharacterRarity)GlobalData.MasterData.npcCharacterRarityHb[((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).m_rarity_id]).medal_num; ;
                characterInfo.sellPrice = ((MNpcCharacterRarity)GlobalData.MasterData.npcCharacterRarityHb[((MCharacterKind)GlobalData.MasterData.characterKindHb[npcCharacter.GetMNpcCharacter().m_character_kind_id]).m_rarity_id]).sell_price * characterInfo.currentLv;
                characterInfo.partyPosition = npcCharacter.getPartyPosition();

                // created_at is only cast to int when present; otherwise createdTime keeps its
                // default.
                if (npcCharacter.created_at != null)
                {
                    characterInfo.createdTime = (int)npcCharacter.created_at;
                }

                Game.Api.Model.PlayerSignIn.PlayerNpcCharacter _playerNpcCharacter = npcCharacter;
                characterInfo.unitSkills.Clear();
                // The skill ids are read as a chain: skill 2 is looked at only when skill 1's id
                // is positive, and skill 3 only when skill 2's is. So ids 5, 0, 7 yield a single
                // skill, and skill 7 is dropped.
                if (_playerNpcCharacter.m_unit_skill_1_id > 0)
                {
                    MUnitSkill skill1 = GlobalData.MasterData.unitSkillHb[_playerNpcCharacter.m_unit_skill_1_id] as MUnitSkill;
                    if (skill1 == null)
                    {
                        MyDebug.Log("#unitskill is null" + _playerNpcCharacter.m_unit_skill_1_id);
                    }
                    characterInfo.unitSkills.Add(skill1);
                    if (_playerNpcCharacter.m_unit_skill_2_id > 0)
                    {
                        MUnitSkill skill2 = GlobalData.MasterData.unitSkillHb[_playerNpcCharacter.m_unit_skill_2_id] as MUnitSkill;
                        if (skill2 == null)
                        {
                            MyDebug.Log("##unitskill is null" + _playerNpcCharacter.m_unit_skill_2_id);
                        }
                        characterInfo.unitSkills.Add(skill2);

                        if (_playerNpcCharacter.m_unit_skill_3_id > 0)
                        {
                            MUnitSkill skill3 = GlobalData.MasterData.unitSkillHb[_playerNpcCharacter.m_unit_skill_3_id] as MUnitSkill;
                            if (skill3 == null)
                            {
                                MyDebug.Log("###unitskill is null" + _playerNpcCharacter.m_unit_skill_3_id);
                            }
                            characterInfo.unitSkills.Add(skill3);
                        }
                    }
                }

                 // The description and the voice fields are read from the kind row keyed by
                 // characterKindId, which was set from the master NPC character earlier in this
                 // branch.
                 characterInfo.description = ((MCharacterKind)GlobalData.MasterData.characterKindHb[characterInfo.characterKindId]).description;
                characterInfo.character_voice_resource_name = ((MCharacterKind)GlobalData.MasterData.characterKindHb[characterInfo.characterKindId]).character_voice_resource_name;
                characterInfo.character_voice_comment_numbers = ((MCharacterKind)GlobalData.MasterData.characterKindHb[characterInfo.characterKindId]).character_voice_comment_numbers;
                characterInfo.gacha_voice_resource_name = ((MCharacterKind)GlobalData.MasterData.characterKindHb[characterInfo.characterKindId]).gacha_voice_resource_name;
               

            }
            else
            {
                Api.Model.PlayerSignIn.HeroCharacter playerCharacter = playerOrNPCCharacter as Api.Model.PlayerSignIn.HeroCharacter ;

                // The avatar type row's name is used twice: as the resource name, and parsed as
                // the characterKindId.
                MHeroAvatarType hAT = GlobalData.MasterData.heroAvatarTypeHb[playerCharacter.m_avatar_type_id] as MHeroAvatarType;

                characterInfo.m_avatar_type_id = playerCharacter.m_avatar_type_id;
                characterInfo.avatar_resource_name = hAT.name;
                characterInfo.characterKindId = int.Parse(hAT.name);

                // The hero's name and display comment come from the player account rather than
                // from the hero record.
                characterInfo.name = GlobalData.PlayerData.playerSignInResponseData.player.name;

                characterInfo.elemental = GlobalData.MasterData.elementalHb[playerCharacter.m_elemental_id] as MElemental;
                characterInfo.sex = playerCharacter.sex;
                characterInfo.weaponCategoryLevel = playerCharacter._weapon_category_level;
                characterInfo.cost = playerCharacter._cost;
                characterInfo.like_point = playerCharacter.like_point;
                characterInfo.displayComment = GlobalData.PlayerData.playerSignInResponseData.player.display_comment;

                if (playerCharacter.GetPlayerWeapon() != null)
                {
                    characterInfo.weapon = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        playerCharacter.GetPlayerWeapon(),
                         Game.Scene.EquipmentType.EquipmentWeapon);
                }

                if (playerCharacter.GetPlayeArmor() != null)
                {
                    characterInfo.armor = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        playerCharacter.GetPlayeArmor(),
                        Game.Scene.EquipmentType.EquipmentArmor);
                }

                if (playerCharacter.GetPlayerAccessory() != null)
                {
                    characterInfo.accessory = BEEquipment.EquipmentFromPlayerEquipmentAndType(
                        playerCharacter.GetPlayerAccessory(),
                        Game.Scene.EquipmentType.EquipmentAccessory);
                }

                // Fills the weapon category fields from the hero's current category and chooses a
                // sword skill. This works only because isNPC was already set false above; for NPCs
                // the call returns at once.
                characterInfo.updateWeaponCategoryLevel();

                characterInfo.currentExp = playerCharacter._now_lv_exp;
                characterInfo.currentLv = playerCharacter._lv;
                characterInfo.maxLv = playerCharacter._max_lv;
                characterInfo.nextLvExp = playerCharacter._to_next_lv_exp;
               
                characterInfo.hp = playerCharacter._hp;
                characterInfo.str = playerCharacter._str;
                characterInfo.vit = playerCharacter._vit;
                characterInfo.intl = playerCharacter._int;
                characterInfo.men = playerCharacter._men;
                characterInfo.is_favorite = false;
                characterInfo.partyPosition = playerCharacter.getPartyPosition();

                if(playerCharacter.created_at != null)
                {
                    characterInfo.createdTime = (int) playerCharacter.created_at;
                }

                //加载剑豪技
                foreach (DictionaryEntry de in Game.GlobalData.MasterData.heroSwordSkillProficiencyHb)
                {
                    // When a row's ID equals this character's id, the swordSkill chosen by
                    // updateWeaponCategoryLevel is replaced. With no match, that earlier choice
                    // stands.
                    MHeroSwordSkillProficiency o = de.Value as MHeroSwordSkillProficiency;
                    if (o.ID == characterInfo.id)
                    {

                        characterInfo.swordSkill = GlobalData.MasterData.swordSkillHb[o.m_sword_skill_id] as MSwordSkill;
                        break;
                    }
                }
                // The hero's unit skills come only from the equipped accessory's master row and
                // are chained the same way as the NPC skill ids. With no accessory, the list stays
                // empty.
                characterInfo.unitSkills.Clear();
                if (characterInfo.accessory != null)
                {
                    MAccessory ma = Game.GlobalData.MasterData.GetMAccessory(characterInfo.accessory.masterId);
                    if (ma.m_unit_skill_1_id > 0)
                    {
                        characterInfo.unitSkills.Add(GlobalData.MasterData.unitSkillHb[ma.m_unit_skill_1_id] as MUnitSkill);
                        if (ma.m_unit_skill_2_id > 0)
                        {
                            characterInfo.unitSkills.Add(GlobalData.MasterData.unitSkillHb[ma.m_unit_skill_2_id] as MUnitSkill);

                            if (ma.m_unit_skill_3_id > 0)
                            {
                                characterInfo.unitSkills.Add(GlobalData.MasterData.unitSkillHb[ma.m_unit_skill_3_id] as MUnitSkill);
                            }
                        }
                    }
                }
                // rarity and the final cost are read from the growth-table row keyed by currentLv,
                // which must already hold the record's _lv; that is why these lines come after the
                // level assignments.
                characterInfo.rarity = ((MHerogrowthPatternExperience)Game.GlobalData.MasterData.heroGrowthPatternExperienceHb[characterInfo.currentLv]).rarity_num;
                characterInfo.cost = ((MHerogrowthPatternExperience)Game.GlobalData.MasterData.heroGrowthPatternExperienceHb[characterInfo.currentLv]).cost;
            }
            return characterInfo;
        }

        /// <summary>
        /// With the default -1, this uses the hero's current m_weapon_category_id from sign-in.
        /// Otherwise it switches to the given category. Either way it then picks a sword skill
        /// matching both the category and its level.
        /// </summary>
        public void updateWeaponCategoryLevel(int weaponCategoryId2 = -1)
        {
            if (this.isNPC)
                return;

            // Looks for the proficiency entry of the category the hero has now. If none matches,
            // every weapon category field keeps its earlier value.
            if (weaponCategoryId2 == -1)
            {
                foreach (DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_character_proficiency_hb)
                {
                    Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency o = de.Value as Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency;
                    if (GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id == o.m_weapon_category_id)
                    {
                        this.weaponCategoryId = o.m_weapon_category_id;
                        this.weaponCategoryLevel = o._lv;
                        this.weaponCategoryId = o.m_weapon_category_id;
                        MyDebug.Log(GlobalData.MasterData.weaponCategoryHb[this.weaponCategoryId]);
                        this.weaponCategoryName = ((MWeaponCategory)GlobalData.MasterData.weaponCategoryHb[this.weaponCategoryId]).name;
                        this.maxWeaponCategoryLevel = o._max_lv;
                        this.weaponCategoryExp = o._now_lv_exp;
                        this.weaponCategoryTotalExp = o._to_next_lv_exp;
                        break;
                    }
                }
            }
            else
            {
                // The id and the name are set before the scan, so they change even when no
                // proficiency entry exists for the new category. In that case the level and exp
                // fields keep the values of the previous category.
                this.weaponCategoryId = weaponCategoryId2;
                this.weaponCategoryName = ((MWeaponCategory)GlobalData.MasterData.weaponCategoryHb[weaponCategoryId2]).name;
                foreach (DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_character_proficiency_hb)

                {
                    Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency o = de.Value as Api.Model.PlayerSignIn.PlayerCharacterProficiency;
                    if (weaponCategoryId2 == o.m_weapon_category_id)
                    {
                        this.weaponCategoryLevel = o._lv;
                        this.maxWeaponCategoryLevel = o._max_lv;
                        this.weaponCategoryExp = o._now_lv_exp;
                        this.weaponCategoryTotalExp = o._to_next_lv_exp;
                        break;
                    }
                }
            }

            // Takes the first sword skill row whose category and level both match. Example:
            // category 3 at level 2 needs a row with m_weapon_category_id 3 and
            // weapon_category_level 2. With no match, swordSkill is not changed.
            foreach (DictionaryEntry de2 in Game.GlobalData.MasterData.heroSwordSkillProficiencyHb)
            {
                MHeroSwordSkillProficiency hssk = de2.Value as MHeroSwordSkillProficiency;
                if (hssk.m_weapon_category_id == this.weaponCategoryId && hssk.weapon_category_level == this.weaponCategoryLevel)
                {
                    this.swordSkill = Game.GlobalData.MasterData.swordSkillHb[hssk.m_sword_skill_id] as MSwordSkill;
                    break;
                }
            }
        }

        /// <summary>
        /// For NPCs, id is the key into player_npc_character_hb. A missing key is logged, and null
        /// is still passed on to the factory. For the hero, id is ignored and the single sign-in
        /// hero_character is always used.
        /// </summary>
        public static BEPlayerCharacterInfo CharacterInfoFromID(int id, bool isNPC = true)
        {
            object character;
            if (isNPC)
            {
                character = Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb[id] as Game.Api.Model.PlayerSignIn.PlayerNpcCharacter;
                if (character == null)
                {
                    MyDebug.Log("ERROR: npc character of id:>> " + id + " << does not exist");
                }
            }
            else
            {
                character = Game.GlobalData.PlayerData.playerSignInResponseData.hero_character;
            }
            return CharacterInfoFromPlayerCharacter(character, isNPC);
        }
		
	}

    /// <summary>
    /// Static helpers that put together player, party and character records from GlobalData; the
    /// instance constructor does nothing.
    /// </summary>
    public class BEPlayerInfoManager
    {
        public BEPlayerInfoManager()
        { }

        public static int GetMaxFriendsCount()
        {
            return Game.GlobalData.PlayerData.playerSignInResponseData.player._max_friends;
        }

        /// <summary>
        /// Fills the account fields first because BindPartyInfoForPlayerInfo reads player_party_id
        /// from them. Pass false to skip building party member records.
        /// </summary>
        public static BEPlayerInfo GetPlayerInfo(bool loadPartyInfo=true)
        {

            BEPlayerInfo info = new BEPlayerInfo();
            BindPlayerDataForPlayerInfo(info);

            if (loadPartyInfo)
            {
                BindPartyInfoForPlayerInfo(info);
            }
            return info;
        }

        /// <summary>
        /// Enumerates guest_player_hb directly as GuestPlayerList items and copies battle_info onto
        /// each converted friend record.
        /// </summary>
        public static List<BEFriendInfo> GetGuestPlayerList()
        {
            List<BEFriendInfo> infoList = new List<BEFriendInfo>();
            foreach (Game.Api.Model.PlayerSignIn.GuestPlayerList friend in Game.GlobalData.PlayerData.playerSignInResponseData.guest_player_hb)
            {
                Game.Api.Model.PlayerSignIn.GuestPlayerList guestPlayer = friend;
                BEFriendInfo info = BEFriendInfo.FriendInfoFromFriendListFriend(guestPlayer);
                info.battle_info = guestPlayer.battle_info;

                infoList.Add(info);
            }
            return infoList;
        }

        /// <summary>
        /// Builds only NPC records; the hero is not part of this list. Each entry is looked up
        /// again by id through CharacterInfoFromID, and its swordSkill is then replaced with a
        /// direct swordSkillHb lookup by m_sword_skill_id.
        /// </summary>
        public static List<BEPlayerCharacterInfo> GetCharactersList()
        {
            List<BEPlayerCharacterInfo> infoList = new List<BEPlayerCharacterInfo>();
            foreach (DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb)
            {
                Game.Api.Model.PlayerSignIn.PlayerNpcCharacter npc = de.Value as Game.Api.Model.PlayerSignIn.PlayerNpcCharacter;
                
                BEPlayerCharacterInfo character = BEPlayerCharacterInfo.CharacterInfoFromID( npc.id,true);
                character.swordSkill = GlobalData.MasterData.swordSkillHb[npc.m_sword_skill_id] as MSwordSkill;

                infoList.Add(character);
            }

            return infoList;
        }

        /// <summary>
        /// The 0 is not used as a key; CharacterInfoFromID returns the sign-in hero for any id when
        /// isNPC is false.
        /// </summary>
        public static BEPlayerCharacterInfo GetPlayerCharacterInfo()
        {
            BEPlayerCharacterInfo playerInfo = BEPlayerCharacterInfo.CharacterInfoFromID(0,false);
            return playerInfo;
        }

        /// <summary>
        /// 为playerInfo实例绑定队伍信息。
        /// </summary>
        /// <param name="info"></param>
        static void BindPartyInfoForPlayerInfo( BEPlayerInfo info)
        {
            // Builds the member list without forQuest, so members are stored sorted by position. A
            // player_party_id of -1 gives a hero-only party.
            info.partyCharacters = PartyInfoForPartyId(info.player_party_id,false);

        }

        /// <summary>
        /// Removes only the first match. The default -1 removes the first hero entry, and an id not
        /// in the list leaves it unchanged.
        /// </summary>
        public static void RemoveCharacterFromList(List<BEPlayerCharacterInfo> list, int characterId = -1)
        {
            int index = IndexOfCharacterInList(list, characterId);
            if (index != -1)
            {
                list.RemoveAt(index);
            }
        }

        /// <summary>
        /// With characterId -1 this returns the first entry whose isNPC is false. Otherwise it
        /// returns the first entry whose id matches. It returns -1 when nothing matches.
        /// </summary>
        static int IndexOfCharacterInList(List<BEPlayerCharacterInfo> list, int characterId = -1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                BEPlayerCharacterInfo info = list[i];
                if (characterId == -1 && !info.isNPC)
                {
                    return i;
                }
                if (characterId == info.id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 both when the character is missing and when it is present but has no
        /// position, so callers cannot tell these two cases apart from the result.
        /// </summary>
        public static int CharaterPartyPostionInPartyList(List<BEPlayerCharacterInfo> list, int characterId = -1)
        {
            int index = IndexOfCharacterInList(list, characterId);
            if (index == -1)
                return -1;
            return list[index].partyPosition;
        }

        public static BEPlayerCharacterInfo PartyCharacterInPartyListForCharacterId(List<BEPlayerCharacterInfo> list, int characterId = -1)
        {
            int index = IndexOfCharacterInList(list, characterId);
            if (index == -1)
                return null;
            return list[index];
        }

        /// <summary>
        /// Characters the info for the party with specified id.
        /// </summary>
        /// <returns>The info for party.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="forQuest">Puts the leader first.</param>
        public static List<BEPlayerCharacterInfo> PartyInfoForPartyId(int id,bool forQuest = false)
        {
            List<BEPlayerCharacterInfo> partList = new List<BEPlayerCharacterInfo>();

            // id -1 stands for no party: the result is just the hero, placed at
            // partyLeaderPosition, with its party id and index left at -1.
            if (id == -1)
            {
                BEPlayerCharacterInfo characterInfo = BEPlayerCharacterInfo.CharacterInfoFromID(0, false);
                characterInfo.partyPosition = BEPlayerCharacterInfo.partyLeaderPosition;
                partList.Add(characterInfo);
            }
            else
            {

			// Scans every party detail row and keeps those belonging to this party. At most five
			// members are kept, so the sixth and later matching rows are ignored.
			foreach (DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_party_detail_hb)
            {
                Game.Api.Model.PlayerSignIn.PlayerPartyDetail d = (Game.Api.Model.PlayerSignIn.PlayerPartyDetail)de.Value;
                if (d.player_party_id == id)
                {

                    if (partList.Count >= 5)
                    {
                        break;
                    }

                    // A detail type of 2 makes an NPC looked up by character_id. Any other type
                    // builds the hero, whose lookup ignores the id.
                    BEPlayerCharacterInfo characterInfo = BEPlayerCharacterInfo.CharacterInfoFromID(d.character_id, d.type == 2);
                    characterInfo.partyPosition = d.position;
                    characterInfo.belongsPlayerPartyId = d.player_party_id;
                    characterInfo.belongsPlayerPartyIndex = ((Game.Api.Model.PlayerSignIn.PlayerParty)Game.GlobalData.PlayerData.playerSignInResponseData.player_party_hb[d.player_party_id]).serial_number;

                    partList.Add(characterInfo);
                }
            }
            }
            // Sorts by CompareTo, which orders by partyPosition ascending.
            partList.Sort();

            // Moves the member at partyLeaderPosition to index 0 and keeps the others in sorted
            // order. For example, if partyLeaderPosition were 2, sorted positions 0,1,2,3 would
            // become 2,0,1,3.
            if (forQuest)
            {
                List<Game.BusinessEntities.BEPlayerCharacterInfo> newPartList = new List<Game.BusinessEntities.BEPlayerCharacterInfo>();
                for (int i = 0; i < partList.Count; i++)
                {
                    if (partList[i].partyPosition == BEPlayerCharacterInfo.partyLeaderPosition)
                    {
                        if (newPartList.Count > 0)
                        {
                            newPartList.Insert(0, partList[i]);
                        }
                        else
                        {
                            newPartList.Add(partList[i]);
                        }
                    }
                    else
                    {
                        newPartList.Add(partList[i]);
                    }
                }
                return newPartList;
            }
            
            return partList;
        }

        /// <summary>
        /// Always returns exactly five lists, one per slot from 0 to 4, each built by
        /// PartyInfoForPartyId.
        /// </summary>
        public static List<List<BEPlayerCharacterInfo>> GetAllPartyInfoForPlayer(BEPlayerInfo player, bool forQuest = false)
        {
            List<List<BEPlayerCharacterInfo>> partiesInfo = new List<List<BEPlayerCharacterInfo>>();
            List<Api.Model.PlayerSignIn.PlayerParty> afterSort = new List<Api.Model.PlayerSignIn.PlayerParty>();
            

            foreach(DictionaryEntry de in Game.GlobalData.PlayerData.playerSignInResponseData.player_party_hb) {
                Api.Model.PlayerSignIn.PlayerParty partyInject = (Api.Model.PlayerSignIn.PlayerParty)de.Value;
                afterSort.Add(partyInject);
            }
            
            // Orders the parties with PlayerParty's own comparison. The slot walk below then pairs
            // them with slots in that order.
            afterSort.Sort();
            int afterSortIndex = 0;
            
            // For slot i, the next sorted party is used only if its serial_number equals i, and
            // only then does the cursor advance; otherwise the slot gets a hero-only party.
            // Example: serial numbers 0 and 2 give party0, hero, party2, hero, hero.
            for (int i = 0; i < 5; i++)
            {

                if (afterSortIndex < afterSort.Count)
                {
                    Game.Api.Model.PlayerSignIn.PlayerParty p = afterSort[afterSortIndex];
                    if (p.serial_number == i)
                    {
                        partiesInfo.Add(PartyInfoForPartyId(p.id,forQuest));

                        afterSortIndex++;
                    }
                    else
                    {


                        partiesInfo.Add(PartyInfoForPartyId(-1,forQuest));
                    }
                }
                else
                {

                    partiesInfo.Add(PartyInfoForPartyId(-1,forQuest));
                }


            }


            return partiesInfo;

        }

        /// <summary>
        /// 为playerInfo实例绑定 序列网名，账户金额等相关信息。
        /// </summary>
        /// <param name="info"></param>
        static void BindPlayerDataForPlayerInfo(BEPlayerInfo info)
        {
            // Copies account fields from the sign-in player into info; the player party is
            // resolved from player_party_index.
            Api.Model.PlayerSignIn.Player player = GlobalData.PlayerData.playerSignInResponseData.player;

            info.id = player.id;
            Game.Api.Model.PlayerSignIn.PlayerParty party = GlobalData.PlayerData.GetPlayerPartyFromIndex(GlobalData.PlayerData.playerSignInResponseData.player.player_party_index);
            // A missing party becomes -1, which BindPartyInfoForPlayerInfo turns into a hero-only
            // party.
            info.player_party_id = party == null ? -1 : party.id;
            info.partyIndex = GlobalData.PlayerData.playerSignInResponseData.player.player_party_index;
            info.next_lv_exp = player._to_next_lv_exp;
            info.level = player._lv;
            info.name = player.name;
            info.hp = player.hp_info.hp;
            info.maxHp = GlobalData.PlayerData.playerSignInResponseData.player.hp_info.max_hp;
            info.exp = player._now_lv_exp;
            info.money = player.money;
            info.friend_point = player.friend_point;
            info.bng_id = player.bng_id;
            info.coin = player.coin;
            // _complicate_id is a string parsed with long.Parse, which throws if it is null or not
            // numeric.
            info.complicateID = long.Parse(player._complicate_id);
            info.display_comment = player.display_comment;
            // createdTime is only set when created_at is present.
            if(player.created_at != null)
            {
                info.createdTime = (int) player.created_at;
            }
            
        }
    }
}
