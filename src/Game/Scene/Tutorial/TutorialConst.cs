/*
 * Gathers the tutorial's fixed values in one class: the folder URL for tutorial asset bundles,
 * three mutable flags for the equipment steps, tag strings, a dummy quest id, a bundle list, and a
 * long run of page identifiers grouped by tutorial step. Nearly all members are const strings. The
 * compiler copies a const's value into each place that reads it, so reading one never runs this
 * class's static initialization. Only PathURL, the three flags and assetBundleList are real static
 * fields. The first access to any of them runs the initializers once, and that is when
 * Application.dataPath is read.
 */
using UnityEngine;
namespace Game.Scene.Tutorial
{
    /// <summary>
    /// Every member is static or const, so members are read through the class name and an instance
    /// carries nothing of its own.
    /// </summary>
    public class TutorialConst
    {
        public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/" + "Tutorial/AssetBundle/" + "android/";
        /// <summary>
        /// These are public static bools that start true and can be changed from anywhere. A change
        /// is seen by all code in the process, and nothing in this class sets them back, so it
        /// lasts until the app domain reloads.
        /// </summary>
        public static bool isEquipmentGenerateMaterialShow = true;
        public static bool isEquipmentQualityUp = true;
        public static bool isEquipmentGenerateEnhance = true;
        // tutorial持２種類
        public const string TutorialUtagFirst = "Tutorial_1";
        /// <summary>
        /// The three tag strings differ only in their last digit, so telling them apart needs the
        /// whole string; the prefix Tutorial_ alone matches all three.
        /// </summary>
        public const string TutorialUtagSecond = "Tutorial_2";
        public const string TutorialUtagThird = "Tutorial_3";
        // ダミーデータの作成
        public const int m_quest_id = 1010101;
        // Resourcesフォルダ内の対象とするフォルダ名
        public const string LocalPath = "/Tutorial/AssetBundle/";
        // チュートリアルにて使用するページ名
        //======TUTORIAL FIRST STEP ====
        public static string[] assetBundleList = { "csv/csv" };
        // スタート画面
        public const string pageOfStart = "start";
        /// <summary>
        /// Page values are plain strings matched by exact text, whether word-style like start or
        /// numeric like 0030; pageOfMypage even holds its own field name. Because they are const, a
        /// changed value reaches calling code only when that code is recompiled.
        /// </summary>
        public const string pageOfInputStart = "inputStart";
        // マイページ
        public const string pageOfMypage = "pageOfMypage";
        // キャラ10連召喚画面
        public const string pageOfChara = "0030";
        // 武器１０連召喚画面
        public const string pageOfWeapon = "0040";
        // 属性１０連召喚画面
        public const string pageOfElement = "0050";
        // プレイヤー名入力画面
        public const string pageOfName = "0060";
        // プレイヤー名入力画面
        public const string pageOfConfirm = "0070";
        // パーティ選択画面（新規プレイ専用）
        public const string pageOf0110 = "0110";

        /// <summary>
        /// 0111 through 0116 extend the 0110 page. Keep the four-character zero-padded form, since
        /// 0111 and 111 are different strings.
        /// </summary>
        public const string pageOf0111 = "0111";
        public const string pageOf0112 = "0112";
        public const string pageOf0113 = "0113";
        public const string pageOf0114 = "0114";
        public const string pageOf0115 = "0115";
        public const string pageOf0116 = "0116";

        // 装備切替モーダル（新規プレイ専用）
        public const string pageOf0120 = "0120";
        // クエスト選択画面（高の台座の試練）
        public const string pageOf0140 = "0140";
        // エリア一覧（裏庭の決戦場）
        public const string pageOf0130 = "0130";
        public const string pageOf0160 = "0160";
        public const string pageOf0161 = "0161";
        // パーティ詳細
        public const string pageOf0170 = "0170";
        // クエスト詳細（試練の高の台座１）
        public const string pageOf0180 = "0180";
        // 支援キャラ選択
        public const string pageOf0190 = "0190";
        public const string pageOf0191 = "0191";

        /// <summary>
        /// Declaration order differs from numeric order in several places. 0140 is declared before
        /// 0130, 0210 and 0211 before 0192, 0380 before 0370, and 1090 after 1252. Position in this
        /// file therefore does not give page order.
        /// </summary>
        public const string pageOf0210 = "0210";
        public const string pageOf0211 = "0211";
        // レイドボス選択フェーズ
        public const string pageOf0192 = "0192";
        // フレンド選択
        public const string pageOf0220 = "0220";
        // プレイヤー支援確認
        public const string pageOf0230 = "0230";
        // GiveUpFriend
        public const string pageOf0240 = "0240";
        public const string pageOf0245 = "0245";
        // クエスト開始
        public const string pageOf0250 = "0250";
        public const string pageOf0255 = "0255";
        // 初回戦闘演出前

        public const string pageOf0260 = "0260";

        public const string pageOf0270 = "0270";
        // プレイヤー支援確認
        public const string pageOf0310 = "0310";
        public const string pageOf0311 = "0311";

        // 戦闘終了モーダル
        public const string pageOf0320 = "0320";
        // ガチャ演出
        public const string pageOf0340 = "0340";
        // （アリーナ、デッキ編集、ミッション、メール、）EP消費、討伐した
        public const string pageOf0350 = "0350";
        public const string pageOf0351 = "0351";
        public const string pageOf0352 = "0352";
        public const string pageOf0353 = "0353";
        public const string pageOf0354 = "0354";
        public const string pageOf0355 = "0355";
        // マイページ：最初
        public const string pageOf0360 = "0360";
        public const string pageOf0361 = "0361";
        public const string pageOf0380 = "0380";
        public const string pageOf0381 = "0381";

        public const string pageOf0382 = "0382";
        public const string pageOf0383 = "0383";
        public const string pageOf0384 = "0384";

        // パーティ編集-キャラ一覧
        public const string pageOf0370 = "0370";
        //　素材選択
        public const string pageOf0390 = "0390";
        public const string pageOf0391 = "0391";
        //======END TUTORIAL FIRST STEP====

        //========TUTORIAL EQUIPMENT STEP ====
        public const string pageOfE0400 = "0400";
        // g_e_0410:装備生成画面　オープニング画面5
        public const string pageOfE0401 = "e0401";
        // g_e_0411:装備生成画面　オープニング画面5
        public const string pageOfE0402 = "e0402";
        // g_e_0412:装備生成画面　オープニング画面
        public const string pageOfE0403 = "e0403";
        // g_e_0420:装備生成画面　クエスト報酬ドロップ装備一覧モーダル
        public const string pageOfE0410 = "e0410";
        // g_e_0430:装備生成画面　生成する装備獲得素材選択
        public const string pageOfE0420 = "e0420";
        // g_e_0421:装備生成画面　生成する装備獲得不足と素材確定
        public const string pageOfE0422 = "e0422";
        // g_e_0440:装備生成画面　生成する装備獲得素材なしポップアップ
        public const string pageOfE0430 = "e0430";
        // g_e_0450:装備強化
        public const string pageOfE0440 = "e0440";
        //g_e_0450:装備強化
        public const string pageOfE0441 = "e0441";
        //g_e_0460:素材選択
        public const string pageOfE0450 = "e0450";
        public const string pageOfE0460 = "e0460";
        public const string pageOfE0461 = "e0461";
        public const string pageOfE0421 = "e0421";
        /// <summary>
        /// This value uses a capital E, where the other equipment-step values use a lowercase e.
        /// Default C# string comparison is case-sensitive, so E0391 and e0391 would not match. The
        /// prefix is also the only thing that separates it from pageOf0391's 0391.
        /// </summary>
        public const string pageOfE0391 = "E0391";
        //===END EQUIPMENT STEP====
        //===BATTLE SYSTEM STEP====
        public const string pageOfB510 = "B0510";
        /// <summary>
        /// Battle-step values are B plus four digits, even though the field names drop the leading
        /// zero: pageOfB520 holds B0520, not B520.
        /// </summary>
        public const string pageOfB520 = "B0520";
        public const string pageOfB530 = "B0530";
        public const string pageOfB540 = "B0540";
        public const string pageOfB541 = "B0541";
        public const string pageOfB542 = "B0542";
        public const string pageOfB543 = "B0543";
        public const string pageOfB544 = "B0544";
        public const string pageOfB545 = "B0545";
        public const string pageOfB546 = "B0546";
        public const string pageOfB547 = "B0547";
        //=========END=============
        //充電
        //充電画面
        public const string pageOf0420 = "0420";
        //充電確認モ－ダル
        public const string pageOf0430 = "0430";
        // 充電完了モ－ダル
        public const string pageOf0431 = "0431";

        // 最初はGemの体力が０で、charge repairing,「３分１回復します。完了するには２０分かかります・・・」

        // マイページ
        public const string pageOf0440 = "0440";
        //次の日繰り上る。　//明日回復できます
        // 充電画面に切り替わって、体力は全回復してGem充電する。「クエストに１時間ぐらい経過されたので、充電完了です。」
        public const string pageOf0460 = "0460";
        // 充電確認モ－ダルポップアップ
        public const string pageOf0461 = "0461";
        // 充電完了モ－ダルポップアップ
        public const string pageOf0462 = "0462";
        // その後開始」
        public const string pageOf0470 = "0470";
        // 充電（終り）

        //充電画面
        public const string pageOf0510 = "0510";
        /// <summary>
        /// Letter prefixes keep same-numbered pages of different steps apart. pageOf0510 holds
        /// 0510, pageOfB510 holds B0510 and PageOfI0510 holds I0510, three distinct strings.
        /// Likewise pageOf0420 and pageOfE0420 hold 0420 and e0420.
        /// </summary>
        public const string pageOf0511 = "0511";

        //販売所（パーティープ回復用）
        // ＊＊＊＊　販売所画面　＊＊＊＊
        public const string pageOf0600 = "0600";
        public const string pageOf0605 = "0605";
        public const string pageOf0610 = "0610";
        public const string pageOf0611 = "0611";
        public const string pageOf0620 = "0620";
        public const string pageOf0630 = "0630";
        public const string pageOf0631 = "0631";

        //「市場」　へ切り替わる。　商品を選択モーダルで選択した後
        //	購入確認モーダル　れいす１体を36,000Mogcoinで購入
        // EP終り、次のステップへ進む

        public const string pageOf0540 = "0540";
        /// <summary>
        /// 0540 and 0582 to 0585 are declared among the 06xx values. A lookup by value does not
        /// depend on where a constant sits in the class.
        /// </summary>
        public const string pageOf0650 = "0650";
        public const string pageOf0651 = "0651";
        public const string pageOf0652 = "0652";
        public const string pageOf0653 = "0653";
        public const string pageOf0582 = "0582";
        public const string pageOf0583 = "0583";
        public const string pageOf0584 = "0584";
        public const string pageOf0585 = "0585";

        // チュートリアル終り
        //活動報酬の獲得EXPによって、プレイヤーのレベルが上がる。
        //====== BATTLE PHASE ======
        // battle01 し直し
        public const string pageOfFirstBattle = "battleOne";
        // battle02 し直し
        public const string pageOfSecondBattle = "battleTwo";
        /// <summary>
        /// From this field on, names start with PageOf instead of pageOf. C# identifiers are
        /// case-sensitive, so a reference must use the exact capitalisation of its section.
        /// </summary>
        public const string PageOfUnitStart = "UnitStart";
        //====== END BATTLE PHASE ======

        //===========Start Outland ============
        // 0790タップで演習クエストへ
        public const string PageOf0790 = "0790";
        // 0800Outlandタブピックアップ演習クエスト選択
        public const string PageOf0800 = "0800";
        // 0801演習クエスト詳細画面
        public const string PageOf0801 = "0801";
        /// <summary>
        /// Outland values return to the plain four-digit form in the 0790 to 0840 range. That range
        /// is above every earlier plain value, the highest being 0653, so none of them repeats an
        /// earlier page.
        /// </summary>
        public const string PageOf0802 = "0802";
        // 0810パーティ選択画面
        public const string PageOf0810 = "0810";
        // 0820ユニットタップシルエット選択
        public const string PageOf0820 = "0820";
        // 0830ユニット選択画面
        public const string PageOf0830 = "0830";
        // 0840戦闘終了画面
        public const string PageOf0840 = "0840";
        //=========End Outland==========
        //=====Start Unit Page=========
        // Unit1010伝承者ユニットタップ
        public const string PageOf1010 = "1010";
        // 1020選択ユニットの確認
        public const string PageOf1020 = "1020";
        // 1030ユニットの詳細ビュー
        public const string PageOf1030 = "1030";
        // 1040ユニットステータスタブ
        public const string PageOf1040 = "1040";
        // 1050ユニット装備一覧タブ
        public const string PageOf1050 = "1050";
        // 1060ユニット絆ランクタブ
        public const string PageOf1060 = "1060";
        // 1070ユニット獲得ファンポイント
        public const string PageOf1070 = "1070";
        // 1080ユニット覚醒＋画面
        public const string PageOf1080 = "1080";
        // 1081ユニット覚妙＋中ダイアログ
        public const string PageOf1081 = "1081";
        // 1110ユニット覚醒のタイトル
        public const string PageOf1110 = "1110";
        // 1120ユニット覚醒したレイス
        public const string PageOf1120 = "1120";
        // 1130ユニット覚醒スキル
        public const string PageOf1130 = "1130";
        // 1140ＯＫマーク
        public const string PageOf1140 = "1140";
        // 1150覚醒ボタン
        public const string PageOf1150 = "1150";
        // 1160ユニット解放演出
        public const string PageOf1160 = "1160";
        // 1170ユニット覚醒したれいす
        public const string PageOf1170 = "1170";
        //　1180ユニットステータス&HPの変化
        public const string PageOf1180 = "1180";
        //　1190ユニット覚醒スキルのの変化
        public const string PageOf1190 = "1190";
        //　1200ユニット第1解放
        public const string PageOf1200 = "1200";
        //　1210ユニット解放したレイス
        public const string PageOf1210 = "1210";
        //　1211装備強化ボタン
        public const string PageOf1211 = "1211";
        // 1240ユニット強化ウィンドウ
        public const string PageOf1240 = "1240";
        // 1250タップ数値パネル
        public const string PageOf1250 = "1250";
        // 1251ユニット強化を行うキャラクター
        public const string PageOf1251 = "1251";
        // 1252ユニット強化ページ閉じるボタン
        public const string PageOf1252 = "1252";
        // 1090フラフ
        public const string PageOf1090 = "1090";
        // 1100フラフ
        public const string PageOf1100 = "1100";
        // 1290スキル習得ボタン
        public const string PageOf1290 = "1290";
        //===== End Unit Page =====
        //===== Start Item Page ======
        // I0510タップ
        public const string PageOfI0510 = "I0510";
        // 10520タップ
        public const string PageOfI0520 = "I0520";
        // 10521ダイアログ
        public const string PageOfI0521 = "I0521";
        // 1320セットする装備タップ
        public const string PageOf1320 = "1320";
        // 1330ex-Ｇを2倍に上げる分量を確認
        public const string PageOf1330 = "1330";
        // 1340ex-Ｇを上げるボタンタップ
        public const string PageOf1340 = "1340";
        // 1350装備強化成功音
        public const string PageOf1350 = "1350";
        // 1360装備強化画面を閉じるボタンタップ
        public const string PageOf1360 = "1360";
        // 1380アイテ一覧画面の詳細ボタンタップ
        public const string PageOf1380 = "1380";
        // 1390アイテム詳細画面を閉じるボタンタップ
        public const string PageOf1390 = "1390";
        // 1400クエスト選択画面へ戻る
        public const string PageOf1400 = "1400";
        // 1410魔神の騎士マリユースロレンツォタップ
        public const string PageOf1410 = "1410";
        // 1430強化ボタンタップ
        public const string PageOf1430 = "1430";
        // 1431クイック強化ボタンタップ
        public const string PageOf1431 = "1431";
        // 1440強化した装備アイテムを確認
        public const string PageOf1440 = "1440";
        // 1450装備を覚妙ボタンタップ
        public const string PageOf1450 = "1450";
        // 1460覚妙ボタンをタップ
        public const string PageOf1460 = "1460";
        // 1470普通/並び替え
        public const string PageOf1470 = "1470";
        // 1480強化する装備の分量に戻る
        public const string PageOf1480 = "1480";
        // 1490装備タブ
        public const string PageOf1490 = "1490";
        // 1485強化ボタン
        public const string PageOf1485 = "1485";
        //===== End Item Page ======

        //===== Start Shop Page =====
        // 1500ショップタップ
        public const string PageOf1500 = "1500";
        // 1510クエストアイテム
        public const string PageOf1510 = "1510";
        // 1520陰の牙
        public const string PageOf1520 = "1520";
        // 1530陰の牙の購入確認モーダル
        public const string PageOf1530 = "1530";
        // 1540アイテムバッグ
        public const string PageOf1540 = "1540";
        // 1550パーティ回復薬をタップ
        public const string PageOf1550 = "1550";
        // 1570アイテムを使うタップ
        public const string PageOf1570 = "1570";
        // 1571使用確認モーダル
        public const string PageOf1571 = "1571";
        // 1572パーティ回復確認モーダル
        public const string PageOf1572 = "1572";
        // 1580パーティ回復した演出
        public const string PageOf1580 = "1580";
        // 1590マイページ出
        public const string PageOf1590 = "1590";
        //==== End Shop Page ====

        //==== Guild Page ====
        //ギルドタブ
        public const string PageOf0900 = "0900";
        //ギルドマップ
        public const string PageOf0910 = "0910";
        //CCギルド
        public const string PageOf0920 = "0920";
        //CC防衛担当キャラ選択
        public const string PageOf0930 = "0930";
        //CC防衛担当キャラ選択確認
        public const string PageOf0940 = "0940";
        //演習施設タブ
        public const string PageOf0950 = "0950";
        //５６組のマッチング
        public const string PageOf0960 = "0960";
        //==== End Guild Page ====

        //====== Quest Phase =====
        // クエスト
        public const string PageOfQ0010 = "Q0010";
        // クエスト1のボタンタップ
        public const string PageOfQ0020 = "Q0020";
        // エリアクリア報酬確認
        public const string PageOfQ0025 = "Q0025";
        // パーティ編集を確認タップ
        public const string PageOfQ0030 = "Q0030";
        // フレーに回復アイテムを持つ
        public const string PageOfQ0040 = "Q0040";

        /// <summary>
        /// Q0050 has no label of its own. Checked across the whole class, every page value is a
        /// different string, including the prefixed ones, so each can serve as a separate key
        /// beside all the others.
        /// </summary>
        public const string PageOfQ0050 = "Q0050";
        // クエスト戦闘演出
        public const string PageOfQ0055 = "Q0055";
        // クエスト戦闘終了
        public const string PageOfQ0060 = "Q0060";
        //エリアクリア
        public const string PageOfQ0070 = "Q0070";
        //クエストリザルト
        public const string PageOfQ0080 = "Q0080";
        // クエスト終了
        public const string PageOfQ0090 = "Q0090";
        //アイテムを受け取る
        public const string PageOfQ0100 = "Q0100";
        // 「Q0100」と「」の間にサポートチュートリアルが入ります

        //====== End Quest Phase ======
    }
}
