/*
 * Shows a modal message popup with either a single OK button or a cancel/confirm pair, and reports
 * the pressed button through one callback field. Callers fill it with SetPopupStyle or
 * SetQuestSpecialConditionPopupStyle; setErrorCodeLabelActive must run before SetPopupStyle for
 * the error-code layout and truncation to apply. Start then grows the background and shifts the
 * buttons once if the message label is taller than its base height. Cancel and OK close the popup
 * through SceneController before invoking the callback, while confirm only invokes it, and the
 * Android back key maps onto whichever of OK or cancel is showing.
 */
using UnityEngine;

namespace Game.Scene.Common
{
    public class MessagePopup : MonoBehaviour
    {
        public delegate void ButtonClickedCallback(PopupButtonType buttonType);

        /// <summary>
        /// Holds a single handler, so assigning a new one replaces any earlier one.
        /// </summary>
        [HideInInspector]
        public MessagePopup.ButtonClickedCallback popupClickedEvent;
        public GameObject cancelBtn;
        public GameObject confirmBtn;
        public GameObject okBtn;
        public UILabel popupTitle;
        public UILabel popupMessage;
        public UILabel lblOkConfirm;
        public UILabel popupErrorCode;
        public UILabel popupErrorLabel;
        public UISprite background;
        /// <summary>
        /// Set by setErrorCodeLabelActive and not cleared here; it switches SetPopupStyle to the
        /// truncated, left-aligned message layout.
        /// </summary>
        private bool isErrorCode;

        public GameObject stone;
        public UILabel stonetext;

        /// <summary>
        /// When true, pressing OK rewrites the OK label to a fixed language string before the
        /// callback runs.
        /// </summary>
        public bool isChangeOkBtn = true;

        public MessagePopup()
        {
            this.popupClickedEvent = null;
        }

        public string OkBtnLabelText
        {
            set
            {
                this.lblOkConfirm.text = value;
            }
        }

        public void Start()
        {
            this.ReSize();
        }

        private void ReSize()
        {
            // 252 is the message height the layout is built for, and only the excess is handled.
            // E.g. a 300-high label gives 48: the background grows by 48, the three buttons move
            // down 48, the message moves down 24 and the whole popup moves up 12 (integer
            // division), keeping it roughly centred.
            if (this.popupMessage.height > 252)
            {
                this.background.height += this.popupMessage.height - 252;

                var btnPos = this.okBtn.transform.localPosition;
                btnPos.y -= (this.popupMessage.height - 252);
                this.okBtn.transform.localPosition = btnPos;
                btnPos = this.confirmBtn.transform.localPosition;
                btnPos.y -= (this.popupMessage.height - 252);
                this.confirmBtn.transform.localPosition = btnPos;
                btnPos = this.cancelBtn.transform.localPosition;
                btnPos.y -= (this.popupMessage.height - 252);
                this.cancelBtn.transform.localPosition = btnPos;
                var btnPos2 = base.gameObject.transform.localPosition;
                btnPos2.y += (this.popupMessage.height - 252)/4;
                base.gameObject.transform.localPosition = btnPos2;

                var msgPos = this.popupMessage.transform.localPosition;
                msgPos.y -= (this.popupMessage.height - 252)/2;
                this.popupMessage.transform.localPosition = msgPos;
            }
        }

        public void setErrorCodeLabelActive(string errorCode)
        {
            this.popupErrorCode.gameObject.SetActive(true);
            this.popupErrorLabel.gameObject.SetActive(true);
            this.popupErrorCode.text = errorCode;
            this.isErrorCode = true;
        }

        public void SetStoneIcon(int num, string title)
        {
            // Only the sell and enhance-result titles show the stone counter, each at its own
            // offset; "N0" formats num with group separators and no decimals.
            if (title == Language.LanguageJP.UnitSell_Title)
            {
                this.stone.gameObject.SetActive(true);
                stone.transform.localPosition = new Vector3(-33, 35);
                this.stonetext.text = num.ToString("N0");
            }
            else if (title == Language.LanguageJP.UnitEnhanceResultMeassage_Title)
            {
                this.stone.gameObject.SetActive(true);
                stone.transform.localPosition = new Vector3(-33, 110);
                this.stonetext.text = num.ToString("N0");
            }
            // This colour is applied for every title, even when the counter stays hidden.
            stonetext.color = new Color(255f / 255f, 210f / 255f, 0f / 255f);
        }

        public void SetPopupStyle(string title, string message, int buttonCount, int Size = 0, Color tagColor = default(Color))
        {
            this.popupTitle.text = title;
            if (Language.LanguageJP.UnitSell_Title == title)
            {
                popupMessage.transform.localPosition = new Vector3(7f, 144, 0);
            }
            else if (title == Language.LanguageJP.UnitEnhanceResultMeassage_Title)
            {
                popupMessage.transform.localPosition = new Vector3(7f, 174, 0);
            }
            // A size of zero keeps the label's current font size. The default colour (transparent
            // black) means keep the current colour, so that exact colour cannot be requested.
            if (Size > 0)
            {
                this.popupMessage.fontSize = Size;
            }
            if (tagColor != default(Color))
            {
                this.popupMessage.color = tagColor;
            }
            if (this.isErrorCode)
            {
                // Messages of 37 or more characters are cut to their first 36, e.g. 40 characters
                // become 36; a message of exactly 36 is kept whole.
                if (message.Length >= 37)
                {
                    this.popupMessage.text = message.Substring(0, 36);
                }
                else
                {
                    this.popupMessage.text = message;
                }

                popupMessage.alignment = NGUIText.Alignment.Left;
                popupMessage.GetComponent<UILabel>().transform.localPosition = new Vector3(0, 200);
            }
            else
            {
                this.popupMessage.text = message;
            }
            // A count of exactly one shows OK alone; any other count, including 0 or 3, shows the
            // cancel and confirm pair.
            if (buttonCount == 1)
            {
                okBtn.SetActive(true);
                cancelBtn.SetActive(false);
                confirmBtn.SetActive(false);
            }
            else
            {
                okBtn.SetActive(false);
                cancelBtn.SetActive(true);
                confirmBtn.SetActive(true);
            }
        }

        public void SetQuestSpecialConditionPopupStyle(string title, string message, int buttonCount)
        {
            this.popupTitle.text = title;
            this.popupMessage.fontSize = 34;
            this.popupMessage.overflowMethod = UILabel.Overflow.ResizeFreely;
            this.popupMessage.alignment = NGUIText.Alignment.Center;
            popupMessage.GetComponent<UILabel>().transform.localPosition = new Vector3(0, 180);
            // The normal message label is emptied. The error label carries the stage's condition
            // description and the error-code label carries the message.
            this.popupMessage.text = string.Empty;

            // If the quest selection has no stage, the error label keeps whatever text it already
            // had.
            if (Game.Scene.Quest.QuestPartyItemSelectScript.GetInstance().stage != null)
            {
                this.popupErrorLabel.text = Game.Scene.Quest.QuestPartyItemSelectScript.GetInstance().stage.condition_description;
            }
            this.popupErrorLabel.GetComponent<UILabel>().transform.localPosition = new Vector3(0, 135);
            this.popupErrorLabel.GetComponent<UILabel>().applyGradient = false;
            this.popupErrorLabel.fontSize = 26;
            this.popupErrorLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            this.popupErrorLabel.alignment = NGUIText.Alignment.Center;
            this.popupErrorLabel.color = new Color(252f / 255f, 255f / 255f, 0f / 255f);
            this.popupErrorLabel.gameObject.SetActive(true);

            if (message.Length >= 37)
            {
                this.popupErrorCode.text = message.Substring(0, 36);
            }
            else
            {
                this.popupErrorCode.text = message;
            }
            this.popupErrorCode.GetComponent<UILabel>().transform.localPosition = new Vector3(0, 30);
            this.popupErrorCode.GetComponent<UILabel>().applyGradient = false;
            this.popupErrorCode.fontSize = 26;
            this.popupErrorCode.overflowMethod = UILabel.Overflow.ResizeFreely;
            this.popupErrorCode.alignment = NGUIText.Alignment.Center;
            this.popupErrorCode.color = new Color(227f / 255f, 0f / 255f, 91f / 255f);
            this.popupErrorCode.gameObject.SetActive(true);

            if (buttonCount == 1)
            {
                okBtn.SetActive(true);
                cancelBtn.SetActive(false);
                confirmBtn.SetActive(false);
            }
            else
            {
                okBtn.SetActive(false);
                cancelBtn.SetActive(true);
                confirmBtn.SetActive(true);
            }
        }

        public void OnBtnCancelClicked()
        {
            // The popup is closed before the callback, so the handler runs after it is gone.
            SceneController.GetInstance().ClosePopup(false);
            if (this.popupClickedEvent != null)
            {
                this.popupClickedEvent(PopupButtonType.ButtonTypeCancel);
            }
        }

        public void OnBtnConfirmClicked()
        {
            // Unlike cancel and OK, confirm leaves the popup open, and closing it is up to the
            // handler.
            if (this.popupClickedEvent != null)
            {
                this.popupClickedEvent(PopupButtonType.ButtonTypeConfirm);
            }
        }

        public void OnBtnOKClicked()
        {
            SceneController.GetInstance().ClosePopup(false);
            if (isChangeOkBtn)
            {
                this.OkBtnLabelText = Language.LanguageJP.ASSETBUNDLE_ERROR_BUTTION_REVERT;
            }
            if (this.popupClickedEvent != null)
            {
                this.popupClickedEvent(PopupButtonType.ButtonTypeOK);
            }
        }

        public void AndroidBackClick()
        {
            // OK takes priority over cancel. If neither is active the key is ignored, and confirm
            // is never triggered this way.
            if (this.okBtn.activeSelf)
            {
                OnBtnOKClicked();
            }
            else if (this.cancelBtn.activeSelf)
            {
                OnBtnCancelClicked();
            }
        }
    }
}
