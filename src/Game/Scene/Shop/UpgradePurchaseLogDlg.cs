/*
 * Dialog that shows the player's coin balance as a total plus its paid and free parts; the close
 * button or Escape closes it.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;

namespace Game.Scene.Shop
{
    public class UpgradePurchaseLogDlg : MonoBehaviour
    {

        public UILabel lblOwnCount;

        public UILabel lblPayCoinNum;

        public UILabel lblFreeCoinNum;

        public void SetValue(int paidCoin,int freeCoin)
        {
            // The total is the sum of the two, so 100 paid and 20 free show as 120.
            lblOwnCount.GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt(paidCoin + freeCoin);
            lblPayCoinNum.GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt(paidCoin);
            lblFreeCoinNum.GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt(freeCoin);
        }

        public void OnBtnCloseClicked()
        {
            SceneController.GetInstance().ClosePopup();
        }

        void Update()
        {
            // Escape closes the dialog whether or not another popup is on top of it.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBtnCloseClicked();
            }
        }
    }
}
