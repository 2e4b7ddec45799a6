/*
 * Holds battle master tables as lists and single records. It turns each list into a Hashtable
 * keyed by its id so that battle code can look entries up directly. Each builder makes a new table
 * on every call and caches nothing, so callers should keep the result. The elemental combo table
 * is two levels deep: from id, then to id. Every builder uses Hashtable.Add, which throws
 * ArgumentException on a repeated key, so the ids in each list must be unique. All builders except
 * GetMBattleComboGetSkillPointHb throw on a null list.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleParam
    {
        public List<BattleMElemental> m_elemental;

        public List<BattleMElementalCombo> m_elementalcombo;

        public BattleMSkillPointMax m_skillpointmax;

        public BattleMOverKillRate m_overkillrate;

        public List<MBattleUnitSkillPointLevelMax> m_battleunitskillpointlevelmax;

        public List<BattleMComboGetSkillPoint> m_battlecombo;

        public BattleMLoseTurnLimit m_battleloseturnlimit;

        public BattleMDamageCalc m_battledamagecalc;

        public List<BattleMCriticalAttack> m_criticalattack;

        public List<BattleMAttachedEffectCategroy> m_attachedeffectcategroy;

        public List<BattleMAttachedEffectDetail> m_attachedeffectdetail;

        public List<BattleMQuestGuestFriendPoint> m_questguestfriendpoint;

        public BattleMBattleSkillPoint m_battleskillpoint;

        public MApRecoveryContinueShop m_ap_recovery_continue_shop;

        #region to hashtable

        /// <summary>
        /// Keyed by elemental id, so indexing the result with a missing id yields null.
        /// </summary>
        public Hashtable GetMElementalHb()
        {
            Hashtable elementalHb = new Hashtable();
            foreach (BattleMElemental elemental in m_elemental) {
                elementalHb.Add(elemental.id, elemental);
            }
            return elementalHb;
        }

        /// <summary>
        /// Builds a from → (to → combo) table in one pass, opening a new inner table whenever
        /// chain_from changes. Rows with the same from id must therefore be adjacent, or a later
        /// run's Add of an existing from key throws. Trace: (1→2), (1→3), (2→1) closes inner {2, 3}
        /// under key 1 when from becomes 2. The last inner {1} is added after the loop under key 2.
        /// </summary>
        public Hashtable GetMElementalCombo2KeyHb()
        {

            Hashtable elementalComboHb = new Hashtable();
            // -1 marks that no group has been opened yet.
            int keyFrom = -1;
            Hashtable innerHb = null;
            foreach (BattleMElementalCombo combo in m_elementalcombo) {
                int from = combo.chain_from_elemental_id;
                int to = combo.chain_to_elemental_id;
                if (from != keyFrom) {
                    if (innerHb != null) {
                        elementalComboHb.Add(keyFrom, innerHb);
                    }
                    innerHb = new Hashtable();
                    innerHb.Add(to, combo);
                } else {
                    innerHb.Add(to, combo);
                }
                keyFrom = from;
            }
            // The last group is never closed inside the loop, so it is added here. With an empty
            // list this stores null under key -1.
            elementalComboHb.Add(keyFrom, innerHb);

            return elementalComboHb;
        }

        /// <summary>
        /// Keyed by unit_skill_level rather than an id, so each level may appear only once.
        /// </summary>
        public Hashtable GetMBattleUnitSkillPointLevelMaxHb()
        {
            Hashtable battleUnitSkillPointLevelMaxHb = new Hashtable();
            foreach (MBattleUnitSkillPointLevelMax max in m_battleunitskillpointlevelmax) {
                battleUnitSkillPointLevelMaxHb.Add(max.unit_skill_level, max);
            }
            return battleUnitSkillPointLevelMaxHb;
        }

        public Hashtable GetMBattleComboGetSkillPointHb()
        {
            Hashtable battleComboGetSkillPointHb = new Hashtable();

            // The only builder that accepts a missing list, returning an empty table instead.
            if (m_battlecombo != null) {
                foreach (BattleMComboGetSkillPoint a in m_battlecombo) {
                    battleComboGetSkillPointHb.Add(a.id, a);
                }
            }

            return battleComboGetSkillPointHb;
        }

        public Hashtable GetMCriticalAttackHb()
        {
            Hashtable criticalAttackHb = new Hashtable();

            foreach (BattleMCriticalAttack a in m_criticalattack) {
                criticalAttackHb.Add(a.id, a);
            }

            return criticalAttackHb;
        }

        public Hashtable GetMAttachedEffectCategroyHb()
        {
            Hashtable attachedEffectCategoryHb = new Hashtable();

            foreach (BattleMAttachedEffectCategroy a in m_attachedeffectcategroy) {
                attachedEffectCategoryHb.Add(a.ID, a);
            }
            return attachedEffectCategoryHb;
        }

        public Hashtable GetMAttachedEffectDetailHb()
        {
            Hashtable attachedEffectDetailHb = new Hashtable();

            foreach (BattleMAttachedEffectDetail a in m_attachedeffectdetail) {
                attachedEffectDetailHb.Add(a.ID, a);
            }
            return attachedEffectDetailHb;

        }

        public Hashtable GetMQuestGuestFriendPointHb()
        {
            Hashtable questGuestFriendPointHb = new Hashtable();

            foreach (BattleMQuestGuestFriendPoint a in m_questguestfriendpoint) {
                questGuestFriendPointHb.Add(a.id, a);
            }
            return questGuestFriendPointHb;

        }
        #endregion
    }
}
