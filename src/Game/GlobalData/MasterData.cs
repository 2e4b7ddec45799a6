/*
 * Holds the game's master tables as static Hashtables shared by the whole program and answers
 * lookups on them. Most tables are filled elsewhere. The NPC character, armor, weapon and
 * accessory tables are filled one record at a time instead: their getters create the table when it
 * is null, ask a CSV processor to add a missing id, then read the table again. Key types differ by
 * table. The equipment and character tables use boxed int ids, several scans walk int keys 1
 * through Count, and the awake tables use strings such as "12_3". A lookup therefore has to use
 * the same key type the loader used. On sign-in the equipment receipt table is rebuilt from
 * filterEquipmentReceiptHb plus the limited receipts sent by the server, so
 * filterEquipmentReceiptHb must be loaded first.
 */
namespace Game.GlobalData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Game;
    using Game.MasterEntities;
    using Game.Api.Model.Awake;
    using Game.Util.CSVFileProcessors;
    using Game.Api.Model.PlayerSignIn;
    using UnityEngine;
    using Game.BusinessEntities;

    /// <summary>
    /// Static-only store: the empty constructor creates no state, and every member is reached
    /// through the type.
    /// </summary>
    public class MasterData
    {
        #region 定数

        /// <summary>
        /// Evaluated once, when the class's static fields are first initialized, so it keeps the
        /// data path of that moment. The trailing slash lets callers append a bundle name directly.
        /// </summary>
        public static readonly string AssetBundleLoadPath = "file:///" + Application.dataPath + "/StreamingAssets/";

        #endregion 定数
        #region マスターデータ
        /// <summary>
        /// NPCキャラクター
        /// </summary>
        public static Hashtable npcCharcterArrayHb;

        /// <summary>
        /// NPCキャラクター
        /// </summary>
        public static Hashtable npcCharacterHb;

        /// <summary>
        /// NPCキャラクター区分
        /// </summary>
        public static Hashtable npcCharacterTypeHb;

        /// <summary>
        /// キャラクター種別
        /// </summary>
        public static Hashtable characterKindHb;

        /// <summary>
        /// NPCキャラクター剣スキル習熟度
        /// </summary>
        public static Hashtable npcSwordSkillProficiencyHb;

        /// <summary>
        /// NPCキャラクター固有剣スキル習熟度
        /// </summary>
        public static Hashtable npcUniqueSwordSkillProficiencyHb;

        /// <summary>
        /// NPCキャラクター レア度
        /// </summary>
        public static Hashtable npcCharacterRarityHb;

        /// <summary>
        /// NPCキャラクター レベルアップ必要経験値
        /// </summary>
        public static Hashtable npcCharacterRequiredExpHb;

        /// <summary>
        /// ヒーロー剣スキル習熟度
        /// </summary>
        public static Hashtable heroSwordSkillProficiencyHb;

        /// <summary>
        /// ヒーローアバター種別
        /// </summary>
        public static Hashtable heroAvatarTypeHb;

        /// <summary>
        /// ヒーロー武器アバター
        /// </summary>
        public static Hashtable heroWeaponAvatarHb;

        /// <summary>
        /// ヒーロー成長パターン必要経験値
        /// </summary>
        public static Hashtable heroGrowthPatternExperienceHb;

        /// <summary>
        /// ヒーロー成長パターン
        /// </summary>
        public static Hashtable heroGrowthPatternHb;

        /// <summary>
        /// 武器
        /// </summary>
        public static Hashtable weaponArrayHb;

        /// <summary>
        /// 武器
        /// </summary>
        public static Hashtable weaponHb;

        /// <summary>
        /// 武器 レアリティ
        /// </summary>
        public static Hashtable weaponRarityHb;

        /// <summary>
        /// 武器生成グループ
        /// </summary>
        public static Hashtable weaponGenerateGroupHb;

        /// <summary>
        /// 武器生成ボーナス
        /// </summary>
        public static Hashtable weaponGenerateBonusHb;

        /// <summary>
        /// 武器付与効果
        /// </summary>
        public static Hashtable weaponAttachedEffectHb;

        /// <summary>
        /// 武器防具付与効果
        /// </summary>
        public static Hashtable weaponArmorAttachedEffectHb;

        /// <summary>
        /// 武器装飾品付与効果
        /// </summary>
        public static Hashtable weaponAccessoryAttachedEffectHb;

        /// <summary>
        /// 武器生成ボーナス段階
        /// </summary>
        public static Hashtable weaponGenerateBonusRankHb;

        /// <summary>
        /// 武器カテゴリ
        /// </summary>
        public static Hashtable weaponCategoryHb;

        /// <summary>
        /// 武器 品質
        /// </summary>
        public static Hashtable weaponQualityHb;

        /// <summary>
        /// 武器 進化パターン
        /// </summary>
        public static Hashtable weaponEvolveHb;

        /// <summary>
        /// 防具
        /// </summary>
        public static Hashtable armorArrayHb;

        /// <summary>
        /// 防具
        /// </summary>
        public static Hashtable armorHb;

        /// <summary>
        /// 防具 レアリティ
        /// </summary>
        public static Hashtable armorRarityHb;

        /// <summary>
        /// 装飾品
        /// </summary>
        public static Hashtable accessoryArrayHb;

        /// <summary>
        /// 装飾品
        /// </summary>
        public static Hashtable accessoryHb;

        /// <summary>
        /// 装飾品 レアリティ
        /// </summary>
        public static Hashtable accessoryRarityHb;

        /// <summary>
        /// 装備レシピ
        /// </summary>
        public static Hashtable equipmentReceiptHb;

        /// <summary>
        /// 装備レシピ 内訳
        /// </summary>
        public static Hashtable equipmentReceiptBreakdownHb;

        /// <summary>
        /// 装備レシピ レベルアップ成功確率
        /// </summary>
        public static Hashtable equipmentLevelUpSuccessRateHb;

        /// <summary>
        /// 装備レシピ レベルアップ成功確率
        /// </summary>
        public static Hashtable equipmentLevelUpSuccessCampaignRateHb;

        public static Hashtable equipmentLevelUpSuccessRateList2KeyHb;

        /// <summary>
        /// Scanned by GetMEqupmentDropMaterial under int keys 1 through Count, so every key in that
        /// range has to hold an MEqupmentDropMaterial.
        /// </summary>
        public static Hashtable equipmentDroplocatematerialHb;

        /// <summary>
        /// Scanned by GetMEqupmentDropingredient under int keys 1 through Count, so every key in
        /// that range has to hold an MEqupmentDropingredient.
        /// </summary>
        public static Hashtable equipmentDdroplocateingredientHb;

        /// <summary>
        /// デッシュ
        /// </summary>
        public static Hashtable dishHb;

        /// <summary>
        /// デッシュ レアリティ
        /// </summary>
        public static Hashtable dishRarityHb;

        /// <summary>
        /// デッシュ レシピ
        /// </summary>
        public static Hashtable dishReceiptHb;

        /// <summary>
        /// デッシュ レシピ
        /// </summary>
        public static Hashtable dishReceiptBreakdownHb;

        /// <summary>
        /// 食材
        /// </summary>
        public static Hashtable ingredientHb;

        /// <summary>
        /// 食材レアリティ
        /// </summary>
        public static Hashtable ingredientRarityHb;

        /// <summary>
        /// 素材
        /// </summary>
        public static Hashtable materialHb;

        /// <summary>
        /// 素材レアリティ
        /// </summary>
        public static Hashtable materialRarityHb;

        /// <summary>
        /// 品質上昇素材
        /// </summary>
        public static Hashtable qualityUpMaterialHb;

        /// <summary>
        /// 成功率上昇アイテム
        /// </summary>
        public static Hashtable successRateUpItemHb;

        /// <summary>
        /// ショップ在庫
        /// </summary>
        public static Hashtable inventoryHb;

        public static Hashtable inventoryShopHb;

        /// <summary>
        /// Questキーアイテム
        /// </summary>
        public static Hashtable questKeyItemHb;
        public static Hashtable itemEffectHb;

        /// <summary>
        /// Scanned by GetMDishEffectGroupByItemId under int keys 1 through Count; the first group
        /// in key order whose m_dish_id matches is returned.
        /// </summary>
        public static Hashtable dishEffectGroupHb;
        /// <summary>
        /// 剣スキル効果
        /// </summary>
        public static Hashtable swordSkillEffectHb;

        /// <summary>
        /// 剣スキルカットイン
        /// </summary>
        public static Hashtable swordSkillCutinHb;

        #region Api追加 - Awake
        /// <summary>
        /// キャラクター覚醒費用
        /// </summary>
        public static Hashtable MCharacterAwakeCostHb;

        /// <summary>
        /// キャラクター覚醒リーダースキル
        /// </summary>
        public static Hashtable MCharacterAwakeLeaderSkillHb;

        /// <summary>
        /// キャラクター覚醒レシピ
        /// </summary>
        public static Hashtable MCharacterAwakeReceiptHb;

        /// <summary>
        /// キャラクター覚醒レシピ
        /// </summary>
        public static Hashtable MCharacterAwakeReceiptBreakDownHb;

        /// <summary>
        /// リーダースキル
        /// </summary>
        public static Hashtable MLeaderSkillHb;

        /// <summary>
        /// NPCキャラクター習熟度最大レベル
        /// </summary>
        public static Hashtable MNpcCharacterAwakeSwordSkillHb;

        /// <summary>
        /// 剣スキル背景カラー
        /// </summary>
        public static Hashtable MSwordSkillNguiHb;

        /// <summary>
        /// FailCT:覚醒オーラ リソース名
        /// </summary>
        public static Hashtable MCharacterAwakeAuraHb;

        /// <summary>
        /// Keyed by the leader skill id as a string; each value is a List&lt;MLeaderSkillTarget&gt;
        /// read by GetMLeaderSkillTarget.
        /// </summary>
        public static Hashtable MLeaderSkillTargetHb;

        #endregion Api追加 - Awake

        /// <summary>
        /// 剣スキル
        /// </summary>
        public static Hashtable swordSkillHb;

        /// <summary>
        /// 必殺技
        /// </summary>
        public static Hashtable unitSkillHb;

        /// <summary>
        /// 必殺技カットイン
        /// </summary>
        public static Hashtable unitSkillCutinHb;

        /// <summary>
        /// クエスト
        /// </summary>
        public static Hashtable questHb;

        /// <summary>
        /// クエストワールド
        /// </summary>
        public static Hashtable questWorldHb;

        /// <summary>
        /// クエストチャプター
        /// </summary>
        public static Hashtable questChapterHb;

        /// <summary>
        /// クエストチャプターグループ
        /// </summary>
        public static Hashtable questChapterGroupHb;

        /// <summary>
        /// クエストストーリーマスター
        /// </summary>
        public static Hashtable queststoryHb;

        /// <summary>
        /// クエストグループ
        /// </summary>
        public static Hashtable questGroupHb;

        /// <summary>
        /// 戦闘ログテキスト
        /// </summary>
        public static Hashtable battleLogTextHb;

        /// <summary>
        /// 付与効果カテゴリ
        /// </summary>
        public static Hashtable attachedEffectCategoryHb;

        /// <summary>
        /// モンスター
        /// </summary>
        public static Hashtable monsterHb;

        /// <summary>
        /// 戦闘コンボ
        /// </summary>
        public static Hashtable battleComboHb;
        public static Hashtable productHb;
        public static Hashtable productBonusHb;
        //Help(大カテゴリ)
        public static Hashtable helpLargeCategoryHb;
        //Help(小カテゴリ)
        public static Hashtable helpSmallCategoryHb;
        //HeaderMarquee
        public static Hashtable headerMarQueeHb;
        /// <summary>
        /// Element属性
        /// </summary>
        public static Hashtable elementalHb;

        /// <summary>
        /// フレンド贈り物
        /// </summary>
        public static Hashtable friendPresentHb;

        /// <summary>
        /// NGワードクライアント
        /// </summary>
        public static Hashtable ngWordClient;

        /// <summary>
        /// チュートリアル
        /// </summary>
        public static Hashtable tutorialGachaHb;

        /// <summary>
        /// エフェクト指定ロケータ
        /// </summary>
        public static Hashtable effectTextureReferenceHb;

        /// <summary>
        /// 戦闘共通エフェクト
        /// </summary>
        public static Hashtable battleCommonEffectHb;

        /// <summary>
        /// エフェクトコンビネーション
        /// </summary>
        public static Hashtable effectCombinationHb;

        /// <summary>
        /// エフェクトコンビネーションパラメータグループ
        /// </summary>
        public static Hashtable effectCombinationGroupHb;

        /// <summary>
        /// エフェクトトランジション状態
        /// </summary>
        public static Hashtable effectTransitionStateHb;

        /// <summary>
        /// エフェクト情報
        /// </summary>
        public static Hashtable effectInfoHb;

        /// <summary>
        /// ローディングデス
        /// </summary>
        public static Hashtable mLoadingDesHb;

        #region 端末に保存されたバージョン情報
        /// <summary>
        /// リソースファイルバージョン情報(旧)
        /// </summary>
        public static Hashtable resFileVersionInfoOldHb;
        #endregion

        #region AssetBundleの最新バージョン情報。
        /// <summary>
        /// リソースファイルバージョン情報(新)
        /// </summary>
        public static Hashtable resFileVersionInfoNewHb;
        #endregion

        /// <summary>
        /// 新規ダウンロードするAssetBundleのリスト。
        /// </summary>
        public static List<DownLoadAssetBundleInfo> downLoadList;
        /// <summary>
        /// 新規ダウンロードするAssetBundleのサイズの合計。
        /// </summary>
        public static float totalDownLoadSize;
        #endregion マスターデータ

        #region Api追加 - CharacterAwakeCommon

        //<summary>
        //選択したキャラクター以外の「総経験値」と「同種のデフォルトの(Awake回数=0)キャラクターの総経験値」の差分値
        //以前の実装と同様に、Awake方向(Siteの実装によっては逆になる可能性はあるが)の差分値のみ
        //</summary>
        public static MCharacterAwakeCommon mCharacterAwakeCommon;

        public MasterData()
        {
        }
        #endregion
        /// <summary>
        /// Lazy lookup by int id. A null table is created empty, a missing id is handed to
        /// CharacterCSVProcessor.AddRecordToNpcCharacterHb, and the table is read again. The result
        /// is null when that call adds nothing under the id, or adds a value that is not an
        /// MNpcCharacter. The key is the boxed int, so an entry stored under the string form of the
        /// same id is not found.
        /// </summary>
        public static MNpcCharacter GetMNpcCharacter(int m_npc_character_id)
        {
            MNpcCharacter m_npc_character = null;

            if (MasterData.npcCharacterHb == null)
            {
                MasterData.npcCharacterHb = new Hashtable();
            }

            // The Hashtable indexer returns null for an absent key instead of throwing, and that
            // null is what triggers the load.
            if (MasterData.npcCharacterHb[m_npc_character_id] == null)
            {
                CharacterCSVProcessor.AddRecordToNpcCharacterHb(m_npc_character_id);
            }

            m_npc_character = MasterData.npcCharacterHb[m_npc_character_id] as MNpcCharacter;

            return m_npc_character;
        }

        /// <summary>
        /// Read-only lookup. Unlike GetMNpcCharacter it loads nothing, so an id absent from
        /// monsterHb gives null. A null table is replaced with an empty one so the indexer has
        /// something to read.
        /// </summary>
        public static MMonster GetMMonster(int m_monster_id)
        {
            MMonster m_monster = null;

            if (MasterData.monsterHb == null)
            {
                MasterData.monsterHb = new Hashtable();
            }

            if (MasterData.monsterHb[m_monster_id] == null)
            {
                return m_monster;
            }

            m_monster = MasterData.monsterHb[m_monster_id] as MMonster;

            return m_monster;
        }

        #region Api専用
        /// <summary>
        /// 覚醒リーダースキルを再帰関数により最新版を取得する。
        /// e.g.
        /// リーダースキルは1,2,3,5 だが、4 の場合に3を適用させるための処置
        /// </summary>
        public static int GetMCharacterAwakeLeaderSkillID(int m_character_kind_id, int required_awaked_num)
        {
            int leaderSkillId = 0;
            // Delegates to the recursive search, which returns 0 when no entry exists at or below
            // the requested awake count.
            leaderSkillId = GetMCharacterAwakeLeaderSkillID_Recursive(m_character_kind_id, required_awaked_num);
            return leaderSkillId;
        }

        /// <summary>
        /// Looks up the key "kind_count" and, when it is absent, retries with count minus one until
        /// a key is found; once count drops below 0 it returns 0. Example: with entries for kind 7
        /// at counts 1, 2, 3 and 5, a request for 4 misses "7_4", recurses to 3 and returns the id
        /// stored under "7_3". A request for 0 with no "7_0" entry returns 0. There are at most
        /// count + 2 calls.
        /// </summary>
        private static int GetMCharacterAwakeLeaderSkillID_Recursive(int m_character_kind_id, int required_awaked_num)
        {
            int retSkillId = 0;
            if (required_awaked_num >= 0)
            {
                if (MCharacterAwakeLeaderSkillHb.Contains(m_character_kind_id + "_" + required_awaked_num))
                {
                    // Stored values must be boxed ints; the unboxing cast throws
                    // InvalidCastException for any other type.
                    retSkillId = (int)MCharacterAwakeLeaderSkillHb[m_character_kind_id + "_" + required_awaked_num];
                }
                else
                {
                    // The prefix decrement passes count minus one into the next call.
                    retSkillId = GetMCharacterAwakeLeaderSkillID_Recursive(m_character_kind_id, --required_awaked_num);
                }
            }
            return retSkillId;
        }

        #region CharacterAwakeReceipt

        /// <summary>
        /// フレンドガチャ専用のリストとキャラ解放専用のリストを作成
        /// </summary>
        public static List<MCharacterAwakeReceipt> GetMCharacterAwakeReceiptList(int m_character_kind_id)
        {
            // Stays null, not empty, when the kind has no list or an empty list, so callers have
            // to check for null. If every receipt is filtered out, the result is an empty list
            // instead.
            List<MCharacterAwakeReceipt> mCharacterAwakeReceiptList = null;
            // The key is the kind id as a string; an int key would not match.
            List<MCharacterAwakeReceipt> mCharacterAwakeReceiptListFull = MasterData.MCharacterAwakeReceiptHb[m_character_kind_id.ToString()] as List<MCharacterAwakeReceipt>;

            if (mCharacterAwakeReceiptListFull != null && mCharacterAwakeReceiptListFull.Count > 0)
            {
                mCharacterAwakeReceiptList = new List<MCharacterAwakeReceipt>();
                for (int i = 0; i < mCharacterAwakeReceiptListFull.Count; i++)
                {
                    // A receipt with both start_at and end_at set is time-limited and is kept only
                    // while the local clock is inside that window, both ends inclusive. If either
                    // end is DateTime.MinValue, the receipt is always kept. Example: with start
                    // 10:00 and end 12:00, it is kept at 10:00 and at 12:00 and dropped at 12:01.
                    if (mCharacterAwakeReceiptListFull[i].start_at != DateTime.MinValue && mCharacterAwakeReceiptListFull[i].end_at != DateTime.MinValue)
                    {
                        if (DateTime.Compare(DateTime.Now, mCharacterAwakeReceiptListFull[i].start_at) >= 0
                            && DateTime.Compare(mCharacterAwakeReceiptListFull[i].end_at, DateTime.Now) >= 0)
                        {
                            mCharacterAwakeReceiptList.Add(mCharacterAwakeReceiptListFull[i]);
                        }
                    }
                    else
                    {
                        mCharacterAwakeReceiptList.Add(mCharacterAwakeReceiptListFull[i]);
                    }
                }
            }
            return mCharacterAwakeReceiptList;
        }

        /// <summary>
        ///フレンドガチャ専用
        /// </summary>
        public static List<MCharacterAwakeReceiptBreakDown> GetMCharacterAwakeReceiptBreakDownList(int m_character_awake_receipt_id)
        {
            // Returns null when no list is stored under the receipt id string.
            List<MCharacterAwakeReceiptBreakDown> mCharacterAwakeReceiptBreakDown = MasterData.MCharacterAwakeReceiptBreakDownHb[m_character_awake_receipt_id.ToString()] as List<MCharacterAwakeReceiptBreakDown>;
            return mCharacterAwakeReceiptBreakDown;
        }

        #endregion CharacterAwakeReceipt

        /// <summary>
        /// Looks up the cost under "rarity_awaked"; for example, rarity 4 and awake count 2 read
        /// key "4_2". A missing key gives 0, which callers cannot tell apart from a stored zero
        /// cost.
        /// </summary>
        public static int GetMCharacterAwakeCostPrice(int rarity_num, int awaked_num)
        {
            if (MCharacterAwakeCostHb.Contains(rarity_num + "_" + awaked_num))
            {
                return (int)MCharacterAwakeCostHb[rarity_num + "_" + awaked_num];
            }

            return 0;
        }

        public static MLeaderSkill GetMLeaderSkill(int ID)
        {
            // Null when the id string is absent or the stored value is not an MLeaderSkill.
            return MLeaderSkillHb[ID.ToString()] as MLeaderSkill;
        }

        public static string GetMSwordSkillNguiColor(int weapon_category_level)
        {
            // Gives null for a level with no entry, because casting null to string succeeds; a
            // stored non-string value throws InvalidCastException.
            return (string)MSwordSkillNguiHb[weapon_category_level.ToString()];
        }

        /// <summary>
        /// 最大同時使用可能レベルを取得
        /// </summary>
        public static int GetMNpcCharacterAwakeSwordSkillMaxLevel(int required_awaked_num)
        {
            // 初期値はレベル9固定
            if (required_awaked_num == 0) { return 9; }
            // For any count other than 0 the key has to exist: a missing key yields null, and the
            // unboxing cast then throws NullReferenceException.
            return (int)MNpcCharacterAwakeSwordSkillHb[required_awaked_num.ToString()];
        }

        public static List<MLeaderSkillTarget> GetMLeaderSkillTarget(int mLeaderSkillID)
        {
            // Null when the skill has no target list.
            return MLeaderSkillTargetHb[mLeaderSkillID.ToString()] as List<MLeaderSkillTarget>;
        }

        // FailCT:覚醒オーラ リソース名
        public static string GetMCharacterAwakeAuraResourceName(int awaked_num)
        {
            // The Contains check comes first so that an absent count returns string.Empty instead
            // of null.
            if (MCharacterAwakeAuraHb.Contains(awaked_num.ToString()))
            {
                return (string)MCharacterAwakeAuraHb[awaked_num.ToString()];
            }
            return string.Empty;
        }

        #endregion Api専用

        /// <summary>
        /// Collects entries under int keys starting at 1. The bound j starts at Count + 1 and grows
        /// by one for every missing key, so the loop keeps going until it has passed as many keys
        /// as the table holds. Example: keys 1, 2 and 4 give Count 3 and j 4. Keys 1 and 2 are
        /// added, key 3 is absent so j becomes 5, key 4 is added, and the loop ends at 5. Results
        /// come out in key order.
        /// </summary>
        public static List<MLoad> GetMLoadList()
        {
            List<MLoad> mloadList = new List<MLoad>();
            for (int i = 1, j = mLoadingDesHb.Count + 1; i < j; i++)
            {
                if (mLoadingDesHb[i] != null)
                {
                    MLoad mLoad = mLoadingDesHb[i] as MLoad;
                    mloadList.Add(mLoad);
                }
                else
                {
                    j++;
                }
            }
            return mloadList;
        }

        /// <summary>
        /// Same lazy pattern as GetMNpcCharacter, loading a missing id through
        /// EquipmentCsvProcessor.AddRecordToArmorHb. Returns null if nothing usable is added.
        /// </summary>
        public static MArmor GetMArmor(int m_armor_id)
        {
            MArmor m_armor = null;

            if (MasterData.armorHb == null)
            {
                MasterData.armorHb = new Hashtable();
            }

            if (MasterData.armorHb[m_armor_id] == null)
            {
                EquipmentCsvProcessor.AddRecordToArmorHb(m_armor_id);
            }

            m_armor = MasterData.armorHb[m_armor_id] as MArmor;

            return m_armor;
        }

        /// <summary>
        /// Linear scan over int keys 1 through Count that returns every drop entry for the material
        /// in key order, or an empty list. A missing key in that range gives null from the as-cast,
        /// and reading m_material_id on it throws NullReferenceException.
        /// </summary>
        public static List<MEqupmentDropMaterial> GetMEqupmentDropMaterial(int m_material_id)
        {
            List<MEqupmentDropMaterial> drop_material_list = new List<MEqupmentDropMaterial>();
            int count = MasterData.equipmentDroplocatematerialHb.Count + 1;
            for (int i = 1; i < count; i++)
            {
                if ((MasterData.equipmentDroplocatematerialHb[i] as MEqupmentDropMaterial).m_material_id == m_material_id)
                {
                    MEqupmentDropMaterial m_drop_material = MasterData.equipmentDroplocatematerialHb[i] as MEqupmentDropMaterial;
                    drop_material_list.Add(m_drop_material);
                }
            }

            return drop_material_list;
        }

        /// <summary>
        /// Same scan as GetMEqupmentDropMaterial, matching m_ingredient_id instead. An empty list
        /// means no entry names the ingredient.
        /// </summary>
        public static List<MEqupmentDropingredient> GetMEqupmentDropingredient(int m_ingredient_id)
        {
            List<MEqupmentDropingredient> drop_material_list = new List<MEqupmentDropingredient>();
            int count = MasterData.equipmentDdroplocateingredientHb.Count + 1;
            for (int i = 1; i < count; i++)
            {
                if ((MasterData.equipmentDdroplocateingredientHb[i] as MEqupmentDropingredient).m_ingredient_id == m_ingredient_id)
                {
                    MEqupmentDropingredient m_drop_ingredient = MasterData.equipmentDdroplocateingredientHb[i] as MEqupmentDropingredient;
                    drop_material_list.Add(m_drop_ingredient);
                }
            }

            return drop_material_list;
        }

        /// <summary>
        /// Lazy lookup like GetMArmor, with a missing id loaded through
        /// EquipmentCsvProcessor.AddRecordToWeaponHb.
        /// </summary>
        public static MWeapon GetMWeapon(int m_weapon_id)
        {
            MWeapon m_weapon = null;

            if (MasterData.weaponHb == null)
            {
                MasterData.weaponHb = new Hashtable();
            }

            if (MasterData.weaponHb[m_weapon_id] == null)
            {
                EquipmentCsvProcessor.AddRecordToWeaponHb(m_weapon_id);
            }

            m_weapon = MasterData.weaponHb[m_weapon_id] as MWeapon;

            return m_weapon;
        }

        /// <summary>
        /// Lazy lookup like GetMArmor, with a missing id loaded through
        /// EquipmentCsvProcessor.AddRecordToAccessoryHb.
        /// </summary>
        public static MAccessory GetMAccessory(int m_accessory_id)
        {
            MAccessory m_accessory = null;

            if (MasterData.accessoryHb == null)
            {
                MasterData.accessoryHb = new Hashtable();
            }

            if (MasterData.accessoryHb[m_accessory_id] == null)
            {
                EquipmentCsvProcessor.AddRecordToAccessoryHb(m_accessory_id);
            }

            m_accessory = MasterData.accessoryHb[m_accessory_id] as MAccessory;

            return m_accessory;
        }

        /// <summary>
        /// Filters every combo row by combo_range_min and returns a row only when exactly one
        /// matches; no match and duplicate matches both give null. Every value must be an
        /// MBattleCombo, or Cast throws InvalidCastException.
        /// </summary>
        public static MBattleCombo GetMBattleComboByComboRangeMin(int combo_range_min)
        {
            List<MBattleCombo> battle_combo_list = battleComboHb.Values.Cast<MBattleCombo>().Where(x => x.combo_range_min == combo_range_min).ToList();
            if (battle_combo_list.Count != 1)
            {
                return null;
            }

            MBattleCombo m_battle_combo = battle_combo_list[0];

            return m_battle_combo;
        }

        /// <summary>
        /// Scans int keys 1 through Count for the largest combo_range_min. An empty table returns
        /// 0, and values of 0 or below never replace the starting 0.
        /// </summary>
        public static int GetMaxMBattleCombo()
        {
            int max_combo = 0;
            for (int i = 1; i < (MasterData.battleComboHb.Count + 1); i++)
            {
                MBattleCombo m_battle_combo = MasterData.battleComboHb[i] as MBattleCombo;
                if (m_battle_combo.combo_range_min > max_combo)
                {
                    max_combo = m_battle_combo.combo_range_min;
                }
            }

            return max_combo;
        }

        /// <summary>
        /// Mirror of GetMaxMBattleCombo that starts at 9999999, so an empty table returns 9999999
        /// rather than a value from a row.
        /// </summary>
        public static int GetMinMBattleCombo()
        {
            int min_combo = 9999999;
            for (int i = 1; i < (MasterData.battleComboHb.Count + 1); i++)
            {
                MBattleCombo m_battle_combo = MasterData.battleComboHb[i] as MBattleCombo;
                if (m_battle_combo.combo_range_min < min_combo)
                {
                    min_combo = m_battle_combo.combo_range_min;
                }
            }

            return min_combo;
        }
        /// <summary>
        /// 剣スキル習熟度(ヒーロー)
        /// </summary>
        public static MHeroSwordSkillProficiency GetMHeroSwordSkillProficiencyBySwordSkillId(int m_sword_skill_id)
        {
            // Stays null when no row matches. The loop walks int keys 1 through Count and stops at
            // the first row with the skill id, so when there are duplicates the lowest key wins.
            MHeroSwordSkillProficiency m_hero_sword_skill_proficiency = null;
            for (int i = 1; i < (MasterData.heroSwordSkillProficiencyHb.Count + 1); i++)
            {
                MHeroSwordSkillProficiency temp_m_hero_sword_skill_proficiency = MasterData.heroSwordSkillProficiencyHb[i] as MHeroSwordSkillProficiency;
                if (temp_m_hero_sword_skill_proficiency.m_sword_skill_id == m_sword_skill_id)
                {
                    m_hero_sword_skill_proficiency = MasterData.heroSwordSkillProficiencyHb[i] as MHeroSwordSkillProficiency;
                    break;
                }
            }

            return m_hero_sword_skill_proficiency;
        }

        /// <summary>
        /// 剣スキル習熟度(NPC)
        /// </summary>
        public static MNpcSwordSkillProficiency GetMNpcSwordSkillProficiencyBySwordSkillId(int m_sword_skill_id)
        {
            // Same first-match scan as the hero version, over the NPC table; null when no row has
            // the skill id.
            MNpcSwordSkillProficiency m_npc_sword_skill_proficiency = null;
            for (int i = 1; i < (MasterData.npcSwordSkillProficiencyHb.Count + 1); i++)
            {
                MNpcSwordSkillProficiency temp_m_npc_sword_skill_proficiency = MasterData.npcSwordSkillProficiencyHb[i] as MNpcSwordSkillProficiency;
                if (temp_m_npc_sword_skill_proficiency.m_sword_skill_id == m_sword_skill_id)
                {
                    m_npc_sword_skill_proficiency = MasterData.npcSwordSkillProficiencyHb[i] as MNpcSwordSkillProficiency;
                    break;
                }
            }

            return m_npc_sword_skill_proficiency;
        }

        /// <summary>
        /// 剣スキル習熟度(NPC固有)
        /// </summary>
        public static MNpcUniqueSwordSkillProficiency GetMNpcUniqueSwordSkillProficiencyBySwordSkillId(int m_sword_skill_id)
        {
            // Same first-match scan, over the NPC unique skill table; null when no row has the
            // skill id.
            MNpcUniqueSwordSkillProficiency m_npc_unique_sword_skill_proficiency = null;
            for (int i = 1; i < (MasterData.npcUniqueSwordSkillProficiencyHb.Count + 1); i++)
            {
                MNpcUniqueSwordSkillProficiency temp_m_npc_unique_sword_skill_proficiency = MasterData.npcUniqueSwordSkillProficiencyHb[i] as MNpcUniqueSwordSkillProficiency;
                if (temp_m_npc_unique_sword_skill_proficiency.m_sword_skill_id == m_sword_skill_id)
                {
                    m_npc_unique_sword_skill_proficiency = MasterData.npcUniqueSwordSkillProficiencyHb[i] as MNpcUniqueSwordSkillProficiency;
                    break;
                }
            }

            return m_npc_unique_sword_skill_proficiency;
        }

        public static MDishEffectGroup GetMDishEffectGroupByItemId(int m_item_id)
        {
            // The argument is compared with m_dish_id. The first match in key order is returned,
            // or null if none matches.
            MDishEffectGroup m_dish_effect_group = null;
            for (int i = 1; i < (MasterData.dishEffectGroupHb.Count + 1); i++)
            {
                MDishEffectGroup temp_m_dish_effect_group = MasterData.dishEffectGroupHb[i] as MDishEffectGroup;
                if (temp_m_dish_effect_group.m_dish_id == m_item_id)
                {
                    m_dish_effect_group = MasterData.dishEffectGroupHb[i] as MDishEffectGroup;
                    break;
                }
            }

            return m_dish_effect_group;
        }

        public static Dictionary<int, MSwordSkillEffect> GetSwordSkillEffectBySwordSkillMotionName(string swordskillmotionresourcename)
        {
            // Selects every sword skill effect for the motion resource name and re-keys the
            // selection by action_number. Every value must be an MSwordSkillEffect. Two matches
            // with the same action_number make ToDictionary throw ArgumentException, and no match
            // gives an empty dictionary.
            Dictionary<int, MSwordSkillEffect> sword_skill_info_hb = swordSkillEffectHb
              .Cast<DictionaryEntry>()
              .Where(x => ((MSwordSkillEffect)x.Value).m_sword_skill_motion_resource_name == swordskillmotionresourcename)
              .ToDictionary(kv => ((MSwordSkillEffect)kv.Value).action_number
                  , kv => (MSwordSkillEffect)kv.Value);
            return sword_skill_info_hb;
        }

        /// <summary>
        /// Replaces equipmentReceiptHb with a new table built from filterEquipmentReceiptHb, then
        /// adds the limited receipts under their dictionary keys, so limited receipts from an
        /// earlier call do not remain. Hashtable.Add throws ArgumentException if a limited key
        /// equals a key already present.
        /// </summary>
        public static void FillLimitedEquipmentData(Dictionary<int, BELimitedEquipment> euipmentDic)
        {
            equipmentReceiptHb = CloneEquipmentReceip();
            foreach (var kvp in euipmentDic)
            {
                equipmentReceiptHb.Add(kvp.Key, BELimitedEquipment.ToMEquipmentReceipt(kvp.Value));
            }
        }

        /// <summary>
        /// Builds a new table from filterEquipmentReceiptHb, storing the result of each receipt's
        /// Clone() under its ID rather than under the source key. Throws NullReferenceException if
        /// filterEquipmentReceiptHb is null, and ArgumentException if two clones share an ID.
        /// </summary>
        public static Hashtable CloneEquipmentReceip()
        {
            Hashtable equipmentReceiptHbClone = new Hashtable();
            foreach (DictionaryEntry kvp in filterEquipmentReceiptHb)
            {
                MEquipmentReceipt mEquipmentReceipt = ((MEquipmentReceipt)kvp.Value).Clone();
                equipmentReceiptHbClone.Add(mEquipmentReceipt.ID, mEquipmentReceipt);
            }
            return equipmentReceiptHbClone;
        }

        #region フェイルｗｗｗ

        /// <summary>
        /// Base set of receipts that CloneEquipmentReceip copies from. It must be loaded before
        /// sign-in data reaches FillLimitedEquipmentData.
        /// </summary>
        public static Hashtable filterEquipmentReceiptHb;

        #endregion フェイルｗｗｗ
    }
}
