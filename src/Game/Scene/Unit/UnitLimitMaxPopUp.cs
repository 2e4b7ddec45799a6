/*
 * Makes the confirm button and the Android back-button check share one handler, so tapping confirm
 * or pressing back both close the current popup through the scene controller.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;


namespace Game.Scene.Unit
{
    public class UnitLimitMaxPopUp : MonoBehaviour
    {
        void Start()
        {
            UIEventListener.Get(transform.FindChild("ConfirmBtn").gameObject).onClick = OnConfirmBtnClick;

            AndroidPopupBackCheck check = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject);
            check.EventListenerDleCallback = OnConfirmBtnClick;
        }

        void OnConfirmBtnClick(GameObject go)
        {
            SceneController.GetInstance().ClosePopup(false);
        }
    }
}
