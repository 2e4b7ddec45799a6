/*
 * Fills one tutorial text box: it sets the message, picks the header sprite and speaker name from
 * the TutorialUser value, and reports the shown text as an analytics event.
 */
using UnityEngine;
using Game.Language;

namespace Game.Scene.Tutorial
{
    public class TutorialBattleDlg : MonoBehaviour
    {
        /// <summary>
        /// テキスト
        /// </summary>
        public UILabel textLabel;
        /// <summary>
        /// ヘッダー
        /// </summary>
        public UISprite header;
        public UILabel textName;

        void Start()
        {
        }

        /// <summary>
        /// インデスクス並びに、段のテキストを設定する
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="userIndex">段の名前ユーザ</param>
        public void setData(string text, TutorialUser userIndex)
        {
            this.textLabel.text = text;
            // Only three TutorialUser values are handled; any other leaves the header sprite and
            // name from the previous call.
            switch (userIndex)
            {
                case TutorialUser.Asuna:
                    this.header.spriteName = "TutorialParts_TextBox_asuna";
                    this.textName.text = LanguageJP.TutorialBattleStep_ASUNA;
                    break;
                case TutorialUser.Kirito:
                    this.header.spriteName = "TutorialParts_TextBox_kirito";
					this.textName.text = LanguageJP.TutorialBattleStep_KIRITO;
                    break;
                case TutorialUser.Galdetra:
                    this.header.spriteName = "TutorialParts_TextBox_galdetra";
					this.textName.text = LanguageJP.TutorialBattleStep_GALDETRA;
                    break;
            }
            // Sends category Tutorial, action PopUp, the message text and the device string, with
            // value 1, each time a box is filled.
            FiveRocksUnity.FiveRocks.TrackEvent("Tutorial", "PopUp", text, SDKTool.Instance().deviceStr, 1L);
        }

        void Update()
        {

        }
    }
}
