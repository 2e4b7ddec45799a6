/*
 * Confirmation popup shown when a gacha draw fails. SetGacha first fills the labels for a
 * friend-point gacha: points held, price and dialog text. For a ticket gacha it then overwrites
 * them with the ticket count and ticket wording, and leaves a single cancel button. The to-battle
 * button closes the popup and opens the quest top screen.
 */
using UnityEngine;
using System;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;

// ガチャ失敗時、確認画面
namespace Game.Scene.Shop
{
    public class SingleGachaFailedConfirmPopup : MonoBehaviour
    {

		public UILabel usePointLabel;

		public UILabel havePointLabel;

		/// <summary>
		/// Set only by SetGacha; nothing else reads or changes it.
		/// </summary>
		private BELGachaEntity gachaData = null;

		public GameObject singleGacha;

		/// <summary>
		/// Index into gacha_info that selects which entry's price and dialog text are shown.
		/// </summary>
		private int choseGachaIndex;
        
		void Start()
        {
            NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = this.CancelBtnClicked;
        }

		/// <summary>
		/// Must be called after instantiation and before the popup is shown, because every label
		/// here starts out empty.
		/// </summary>
		public void SetGacha(BELGachaEntity value, int choseGachaIndex)
		{
            this.choseGachaIndex = choseGachaIndex;
			gachaData = value;

			if (gachaData != null) {
                // The number is wrapped in NGUI colour markup, which renders it in yellow.
                havePointLabel.text = "[ffcc00]" + TextFormatter.CommaSeperatedNumberFromInt(GlobalData.PlayerData.playerSignInResponseData.player.friend_point) + "[-]";
				usePointLabel.text = string.Format(LanguageJP.Gacha_CommonGacha_confirm_text, gachaData.gacha_info[choseGachaIndex].price);
                singleGacha.transform.FindChild("message1").GetComponent<UILabel>().text = TextFormatter.ReplaceDlgText(gachaData.gacha_info[choseGachaIndex].gacha_dialog_text);
			}
            // The type is stored as a string and compared against the enum member's name.
            if (value.type == GaChaType.TICKET.ToString())
            {
                this.transform.FindChild("gachaConfirmContent/title").GetComponent<UILabel>().text = LanguageJP.Gacha_ticketPopupTitle;
                this.transform.FindChild("gachaConfirmContent/singleGacha/bottom/left").GetComponent<UILabel>().text = LanguageJP.HasAmount + gachaData.consume_name;
                havePointLabel.text = "[ffcc00]" + TextFormatter.CommaSeperatedNumberFromInt(GlobalData.PlayerData.playerSignInResponseData.player.GetTicket(gachaData.consume_id)) + "[-]";

                // The cancel button takes over the to-battle button's position before that button
                // is hidden, so one button remains in that spot.
                this.transform.FindChild("gachaConfirmContent/btnCancel").localPosition = this.transform.FindChild("gachaConfirmContent/btnToBattle").localPosition;
                this.transform.FindChild("gachaConfirmContent/btnToBattle").gameObject.SetActive(false);

                this.transform.FindChild("gachaConfirmContent/alert").GetComponent<UILabel>().text = String.Format(LanguageJP.Gacha_ticketAlert, gachaData.consume_name);
                // The offset is added rather than assigned, so calling SetGacha twice for a ticket
                // gacha moves the alert by 46 units.
                this.transform.FindChild("gachaConfirmContent/alert").localPosition += new Vector3(23, 0, 0);

                usePointLabel.text = string.Format(LanguageJP.Gacha_CommonGacha_ticket_confirm_text, gachaData.consume_name, gachaData.gacha_info[this.choseGachaIndex].price);

            }
		}
        
		public void CancelBtnClicked()
        {
            SceneController.GetInstance().ClosePopup();
        }

		public void toBattleBtnClicked()
        {
            // The popup is closed before the quest screen is pushed, so the new screen does not
            // open underneath it.
            SceneController.GetInstance().ClosePopup();
            CriAtomSourceCreator sec = new CriAtomSourceCreator();
            sec.CreateSE("SE_010001");
            GameObject window = (GameObject)Instantiate(Resources.Load("prefab/QuestTop"));
            window.name = "questPage";

            SceneController.GetInstance().PushPrefabWithName(window, LanguageJP.QuestTop, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }
    }
}
