/*
 * Lets the player edit their profile comment and shows their key, which can be copied to the
 * Android clipboard. Start fills the inputs from the sign-in data and registers OnBack on the
 * scene controller's view-will-disappear callback. When the view is leaving, OnBack runs
 * checkWord, and an empty comment or one containing a forbidden word only shows an error popup. A
 * changed comment is sent through a temporary BELPlayerEditLogic component, whose callback removes
 * the component and, on success, calls ViewDidDisappear. That method unregisters OnBack and
 * presses the header's return button when the return type is SYNC_COMPLETE.
 */
using UnityEngine;

using Game.GlobalData;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Unit
{
    public class UnitCategoryChange : MonoBehaviour
    {
        public UILabel fontLength;
        public UIInput name;
        public UIInput comment;
        private string[] arrCheckWord;
        private CommonReturnType returnType;

        private string authKey;
        public UILabel authKeyLabel;
        /// <summary>
        /// Holds the result of the last checkWord call; OnBack reads it right after calling
        /// checkWord.
        /// </summary>
        private bool canUse = true;

        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            authKey = PlayerData.playerSignInResponseData.player._secret_key;

            authKeyLabel.text = authKey;

            name.value = PlayerData.playerSignInResponseData.player.name;
            comment.value = PlayerData.playerSignInResponseData.player.display_comment;
            // Every typed character passes through onInputValidate before it is added to the
            // comment.
            comment.onValidate = this.onInputValidate;

            SceneController.GetInstance().viewWillDisappearCallback += this.OnBack;
        }

        public void OnCopyBtnClicked()
        {
            ClipboardSet(authKey);
        }

        void ClipboardSet(string str)
        {
            // Fetches the current Android activity through JNI and passes it with the text to a
            // Java helper's static method, so this only works in an Android build.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass helperClass = new AndroidJavaClass("com.coc.ClipboardUtil");
            helperClass.CallStatic("copyToCB", str, androidActivity);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                checkWord();
            }
        }

        /// <summary>
        /// Returning '\0' rejects the character, so Return deselects the comment field instead of
        /// inserting a line break; other characters pass through unchanged.
        /// </summary>
        private char onInputValidate(string text, int index, char addChar)
        {
            if (addChar == '\n')
            {
                comment.isSelected = false;
                return '\0';
            }
            return addChar;
        }

        public void onValueChange()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                checkWord();
            }
            // The counter shows the comment's current length in characters.
            fontLength.text = comment.value.Length.ToString();
        }

        public void checkWord()
        {
            canUse = true;
            if (string.IsNullOrEmpty(comment.value)) {
                canUse = false;
            }
            else
            {
                // The forbidden-word list is loaded from Resources on the first check and cached;
                // entries are split on carriage returns.
                if (arrCheckWord == null)
                {
                    Object objLoad = Resources.Load("forbidden_word");
                    arrCheckWord = objLoad.ToString().Split('\r');
                }

                comment.value.Replace('\r', '\0');
                comment.value.Replace('\n', '\0');
                // Substring match against each entry; the first hit marks the comment unusable and
                // stops the scan.
                for (int i = 0; i < arrCheckWord.Length; i++)
                {
                    if (comment.value.IndexOf(arrCheckWord[i]) >= 0)
                    {
                        canUse = false;
                        break;
                    }
                }
            }

            if (canUse == false)
            {
                SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.ERROR_COMMENT_TITLE, LanguageJP.ERROR_COMMENT_CONTENT, null);
            }
        }

        void OnDestroy()
        {
            // Skips unregistering when the shared scene controller no longer exists, since
            // GetInstance would otherwise be reached during teardown.
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            SceneController.GetInstance().viewWillDisappearCallback -= this.OnBack;
        }


        private void OnBack(CommonReturnType returnType)
        {
            checkWord();

            if (canUse == false)
            {
                return;
            }
            
            this.returnType = returnType;
            // A server request is made only when the comment differs from the signed-in value;
            // otherwise the view finishes at once.
            if (comment.value != PlayerData.playerSignInResponseData.player.display_comment)
            {
                BELPlayerEditLogic playerEditLogic = gameObject.AddComponent<BELPlayerEditLogic>();
                playerEditLogic.display_comment = comment.value;
                playerEditLogic.functionDel = this.OnReceiveCallback;
                playerEditLogic.launch = true;
            }
            else
            {
                ViewDidDisappear();
            }
        }

        /// <summary>
        /// The logic component is removed on both outcomes; on failure, OnBack stays registered and
        /// the view does not finish.
        /// </summary>
        public void OnReceiveCallback(bool succeed, object obj)
        {
            BELPlayerEditLogic playerEditLogic = gameObject.GetComponent<BELPlayerEditLogic>();
            if (playerEditLogic != null)
            {
                Object.DestroyObject(playerEditLogic);
            }
            if(succeed){
                ViewDidDisappear();
            }
        }

        private void ViewDidDisappear()
        {
            SceneController.GetInstance().viewWillDisappearCallback -= this.OnBack;

            // Only SYNC_COMPLETE triggers the header's return; other return types just unregister.
            if (returnType == CommonReturnType.SYNC_COMPLETE)
            {
                GameObject.Find("header").GetComponent<Header>().OnReturnButtonClicked();
            }
        }
    }
}
