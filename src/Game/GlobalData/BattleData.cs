/*
 * Keeps the latest battle setup in static state. getBattleResponseData turns a BattleResponse into
 * a BattleResponseData, copying quest, player, scores and parameter tables, and stores it in
 * battleResponsData. The static helpers on BattleParamData read element, combo and critical tables
 * from that stored instance. They therefore depend on getBattleResponseData having run first and
 * always see the most recent response.
 */
using UnityEngine;
using System.Collections;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.BattleResponse.Player;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
namespace Game.GlobalData
{
    public class BattleData
    {

       public static string bgm_resource_name; //背景音乐
       public static string boss_bgm_resource_name;

       public static BattleResponseData battleResponsData;
        
        public static List<Game.Api.Model.BattleResponse.Player.BattleItem> GetAllBattleItems()
        {
            // The list is the player's own item list, so Sort reorders it in place and callers get
            // that same instance back.
            List<Game.Api.Model.BattleResponse.Player.BattleItem> retlist = battleResponsData.player.item;
            retlist.Sort(new SortBattleItem());
            return retlist;
        }
	
        public static BattleResponseData getBattleResponseData(BattleResponse battleResponse)
        {
            // PrepareData is called before any field or table accessor is read from the response.
            battleResponse.PrepareData();
            // Replaces the previous static result; every later lookup reads this new instance.
            battleResponsData = new BattleResponseData();

            battleResponsData.battleQuest = battleResponse.battle.quest;
            battleResponsData.player = battleResponse.player;
            battleResponsData.is_hunter_quest = battleResponse.is_hunter_quest;//bool

            battleResponsData.unique_key = battleResponse.unique_key;//string

            battleResponsData.player_total_point = battleResponse.player_total_point;     //int
            battleResponsData.player_total_ranking = battleResponse.player_total_ranking;  //int

            //param
            BattleParam param =  battleResponse.param;
            // The parameter set is copied field by field, while the hashtables come from the
            // param's Get methods.
            battleResponsData.param = new BattleParamData();
			//士气气槽最大值
			battleResponsData.param.m_skillpointmax = param.m_skillpointmax;
			//获取士气气槽的倍率(无用)
			battleResponsData.param.m_overkillrate = param.m_overkillrate;
			battleResponsData.param.m_battleloseturnlimit = param.m_battleloseturnlimit;
			//伤害计算公式的参数
			battleResponsData.param.m_battledamagecalc = param.m_battledamagecalc;
			//Ap恢复
			battleResponsData.param.m_ap_recovery_continue_shop = param.m_ap_recovery_continue_shop;
			//属性相克
			battleResponsData.param.m_elemental_hb = param.GetMElementalHb();
            //士气值
            battleResponsData.param.m_battleskillpoint_hb = param.m_battleskillpoint;
			//属性相生
			battleResponsData.param.m_elementalcombo_hb = param.GetMElementalCombo2KeyHb();
			//根据等级获取士气气槽最大值
			battleResponsData.param.m_battleunitskillpointlevelmax_hb = param.GetMBattleUnitSkillPointLevelMaxHb();
			//连击获得的士气气槽的量
			battleResponsData.param.m_battlecombogetskillpoint_hb = param.GetMBattleComboGetSkillPointHb();
			//暴击攻击计算
			battleResponsData.param.m_criticalattack_hb = param.GetMCriticalAttackHb();
			//属性效果分类Effectcategory_hb
			battleResponsData.param.m_attachedeffectcategory_hb = param.GetMAttachedEffectCategroyHb();
			//属性效果内容
			battleResponsData.param.m_attachedeffectdetail_hb = param.GetMAttachedEffectDetailHb();
			battleResponsData.param.m_questguestfriendpoint_hb = param.GetMQuestGuestFriendPointHb();

			return battleResponsData;
        }

    }

    public class BattleResponseData
    {
        public BattleQuest battleQuest;
        public Game.Api.Model.BattleResponse.Player.BattlePlayer player;
        public BattleParamData param;
        public int player_total_point;
        public int player_total_ranking;
        public bool is_hunter_quest;
        public string unique_key;
    }

    public class BattleParamData
    {
        //士气气槽最大值
        public BattleMSkillPointMax m_skillpointmax;
        //获取士气气槽的倍率(无用)
        public BattleMOverKillRate m_overkillrate;
        public BattleMLoseTurnLimit m_battleloseturnlimit;
        //伤害计算公式的参数
        public BattleMDamageCalc m_battledamagecalc;
        //Ap恢复
        public MApRecoveryContinueShop m_ap_recovery_continue_shop;     
        //属性相克
        public Hashtable m_elemental_hb;
        //属性相生
        public Hashtable m_elementalcombo_hb;
        //根据等级获取士气气槽最大值
        public Hashtable m_battleunitskillpointlevelmax_hb;
        //连击获得的士气气槽的量
        public Hashtable m_battlecombogetskillpoint_hb;
        //暴击攻击计算
        public Hashtable m_criticalattack_hb;
        //属性效果分类Effectcategory_hb
        public Hashtable m_attachedeffectcategory_hb;
        //属性效果内容
        public Hashtable m_attachedeffectdetail_hb;
        public Hashtable m_questguestfriendpoint_hb;
        //士气值
        public BattleMBattleSkillPoint m_battleskillpoint_hb;
        
        /// <summary>
        /// Shortcut to the param of the stored response; it throws if no response has been stored
        /// yet.
        /// </summary>
        public static BattleParamData GlobalBattleParamData()
        {
            return BattleData.battleResponsData.param;
        }
        public static BattleMElemental GetBattleElementalOfId(int elementalId)
        {
            // Hashtable lookup by int key; a missing key or a value of another type yields null.
            BattleMElemental battleElemental = GlobalBattleParamData().m_elemental_hb[elementalId] as BattleMElemental;        
            return battleElemental;
        }
        public static double StrongRateOfIds(int attackerElementalId, int defenseElementalId)
        {
            BattleMElemental attack_elemental = GetBattleElementalOfId(attackerElementalId);
            // attack_elemental must exist for the attacker id. The rate applies only when the
            // attacker's strong element equals the defender's. For example, strong_elemental_id 2
            // against defender 2 returns strong_effect_change_rate, and against defender 3 returns
            // 1.0.
            if (attack_elemental.strong_elemental_id != null && (int)attack_elemental.strong_elemental_id == defenseElementalId)
            {
                return attack_elemental.strong_effect_change_rate;
            }

            return 1.0;
        }
        public static bool ComboValueOfIds(int firstId, int secondId)
        {
            Hashtable elemental_combo = BattleData.battleResponsData.param.m_elementalcombo_hb;
            // The combo table is nested: the first id maps to a table keyed by the second id. A
            // missing first id gives null and the method returns false.
            Hashtable comboIdHb = (Hashtable)elemental_combo[firstId];
            if (comboIdHb != null)
            {
                BattleMElementalCombo elementalCombo = comboIdHb[secondId] as BattleMElementalCombo;
                if (elementalCombo != null)
                {
                    return true;
                }
            }
            return false;
        }
        public static double ComboRateByComboTime(int comboTime)
        {
            Hashtable battleComboGetSkillPointHb = BattleData.battleResponsData.param.m_battlecombogetskillpoint_hb;
            // Linear scan for the first entry whose inclusive range contains comboTime. If ranges
            // overlap, which one wins depends on Hashtable enumeration order. No match gives a
            // neutral 1.0.
            foreach (DictionaryEntry item in battleComboGetSkillPointHb)
            {
                BattleMComboGetSkillPoint comboRateElement = item.Value as BattleMComboGetSkillPoint;
                if (comboRateElement != null && comboRateElement.combo_range_min <= comboTime && comboRateElement.combo_range_max >= comboTime)
                {
                    return comboRateElement.damage_rate;
                }
            }
            return 1.0;
        }
        public static Hashtable getComboElemental(int firstId)
        {
            Hashtable elemental_combo = BattleData.battleResponsData.param.m_elementalcombo_hb;
            // Null when firstId has no combo entries.
            return (Hashtable)elemental_combo[firstId];
        }
        public static BattleMCriticalAttack getCriticalAttackById(int Id)
        {
            BattleMCriticalAttack CriticalAttackElement = GlobalBattleParamData().m_criticalattack_hb[Id] as BattleMCriticalAttack;
            return CriticalAttackElement;
        }
        /// <summary>
        /// Binary search over keys 1..Count of this instance's own table. It relies on entries
        /// being keyed by consecutive ints from 1, with ranges ascending by key. It returns null
        /// when no range contains the value.
        /// </summary>
        public BattleMComboGetSkillPoint GetElementFromBattleComboGetSkillPointHb(int combo_range_value)
        {
            int sum = m_battlecombogetskillpoint_hb.Count;
            int up = 1;
            int down = sum;
            int middle = 0;
            BattleMComboGetSkillPoint ele = null;
            // The extra bounds keep middle inside 1..Count. Trace with 4 entries and a value in
            // entry 3's range: up 1, down 4, middle 2. The value is above entry 2's max, so up
            // becomes 3, and middle 3 matches.
            while (up <= down && down <= sum && up > 0)
            {
                middle = (up + down) / 2;
                BattleMComboGetSkillPoint element = m_battlecombogetskillpoint_hb[middle] as BattleMComboGetSkillPoint;
                // A key missing from the table makes element null, and this line throws.
                if (combo_range_value < element.combo_range_min)
                {
                    down = middle - 1;
                }
                else if (combo_range_value > element.combo_range_max)
                {
                    up = middle + 1;
                }
                else
                {
                    ele = element;
                    break;
                }
            }
            return ele;
        }
    }
}
