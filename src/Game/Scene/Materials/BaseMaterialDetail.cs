/*
 * Base for material detail popups with a single close button. BindControl finds the name,
 * description and owned-count labels and the grid inside the item panel's scroll view, and it runs
 * from both Start and SetValue so the fields are set either way. Closing goes through ClosePopup
 * rather than popping a prefab.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Materials
{
    public class BaseMaterialDetail : MonoBehaviour
    {
        GameObject btnClose;
        protected GameObject itemPanel;
        protected UILabel txtName;
        protected UILabel txtDescription;
        protected UILabel txtOwnNum;
        protected UIGrid grid;
        protected GameObject item;
        protected BEBusinessEntity itemObject;

        /// <summary>
        /// Fields are only nulled here; BindControl supplies the real references.
        /// </summary>
        public BaseMaterialDetail()
        {
            itemPanel = null;

            btnClose = null;
            txtName = null;
            txtDescription = null;
            txtOwnNum = null;
        }

        public void Start()
        {
            BindControl();
        }

        /// <summary>
        /// onClick is assigned, so binding more than once leaves one close handler. Every path must
        /// exist, or reading .gameObject throws.
        /// </summary>
        protected void BindControl()
        {
            btnClose = gameObject.transform.FindChild("btnClose").gameObject;
            UIEventListener.Get(btnClose).onClick = this.OnCloseClicked;
            itemPanel = gameObject.transform.FindChild("itemPanel").gameObject;
            txtName = gameObject.transform.FindChild("itemPanel/txtName").gameObject.GetComponent<UILabel>();
            txtDescription = gameObject.transform.FindChild("itemPanel/txtDescription").gameObject.GetComponent<UILabel>();
            txtOwnNum = gameObject.transform.FindChild("itemPanel/bgOwnNum/txtOwnNum").gameObject.GetComponent<UILabel>();
            // Exposes the grid to subclasses, which fill it with entries.
            grid = gameObject.transform.FindChild("itemPanel/scrollView/grid").gameObject.GetComponent<UIGrid>();
        }

        /// <summary>
        /// The base version only binds the controls; subclasses fill the labels and grid after
        /// calling it.
        /// </summary>
        public virtual void SetValue(BEBusinessEntity itemObject)
        {
            BindControl();
        }

        public void OnCloseClicked(GameObject button)
        {
            SceneController.GetInstance().ClosePopup();
        }
    }
}
