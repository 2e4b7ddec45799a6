/*
 * Loads the tutorial gacha table from the Tutorial/m_tutorial_gacha text asset, outside the
 * masterCsv folder the other processors use, into a Hashtable keyed by integer ID. The
 * parameterless method loads the asset, parses it through the reader overload, then disposes the
 * reader and unloads the asset, in that order.
 */
using System.Collections;
using Game.MasterEntities;
using System;

namespace Game.Util.CSVFileProcessors {
    /// <summary>
    /// チュートリアルガチャ CSVファイル 処理クラス
    /// </summary>
    public class TutorialGachaCsvProcessor {
        /// <summary>
        ///  m_tutorial_gacha.csv を処理して、にハッシュを作る
        /// </summary>
        public static Hashtable GetTutorialGachaHb() {
            string csvPath = "Tutorial/m_tutorial_gacha";
            object loaded = UnityEngine.Resources.Load(csvPath);
            string str = loaded.ToString();
            Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
            Hashtable hashtable = GetTutorialGachaHb(csv);
            csv.Dispose();
            UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);

            return hashtable;
        }

        /// <summary>
        ///  m_tutorial_gacha.csv を処理して、にハッシュを作る
        /// </summary>
        public static Hashtable GetTutorialGachaHb(Csv.CachedCsvReader csv) {
            Hashtable result = new Hashtable();

            // パースしながら、
            while (csv.ReadNextRecord()) {

                var m_tutorialGacha = new TutorialGacha();
                m_tutorialGacha.ID = int.Parse(csv[0]);
                // Only the ID uses int.Parse and must be a number. The reward and appearance
                // columns pass through CommonCsvProcessor.IntegerValueOfString, so blank cells
                // there follow that helper's handling instead of throwing here.
                m_tutorialGacha.reward_type = CommonCsvProcessor.IntegerValueOfString(csv[1]);
                m_tutorialGacha.reward_id = CommonCsvProcessor.IntegerValueOfString(csv[2]);
                m_tutorialGacha.reward_level = CommonCsvProcessor.IntegerValueOfString(csv[3]);
                m_tutorialGacha.reward_quantity = CommonCsvProcessor.IntegerValueOfString(csv[4]);
                m_tutorialGacha.appearance = CommonCsvProcessor.IntegerValueOfString(csv[5]);
                
                result.Add(m_tutorialGacha.ID, m_tutorialGacha);
            }

            return result;

        } // End: GetTutorialGachaHb
    }
}
