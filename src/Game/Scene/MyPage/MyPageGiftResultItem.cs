/*
 * Shows one result message in a label. SetItemData writes strMessage's ToString, leaves the label
 * unchanged for null, and ignores count.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Util;

namespace Game.Scene.MyPage
{
    public class MyPageGiftResultItem : MonoBehaviour
    {
        public UILabel lblResultMessage;
        public MyPageGiftResultItem()
        {

        }
        public void SetItemData(object strMessage,object count)
        {
            if (strMessage != null)
            {
                lblResultMessage.text = strMessage.ToString();
            }
        }
    }
}
