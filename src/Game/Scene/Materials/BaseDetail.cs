/*
 * Base for item detail screens that have sell and cancel buttons. BindControl finds the child
 * controls by fixed paths and wires both buttons. It runs from Start and again from SetValue, so
 * the fields are set whichever of the two comes first. Subclasses override SetValue to fill the
 * labels and OnSellClicked to sell; cancel pops one prefab.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;

namespace Game.Scene.Materials
{
    public class BaseDetail : MonoBehaviour
    {
        GameObject btnSell;
        GameObject btnCancel;
        protected GameObject itemPanel;
        protected UILabel txtName;
        protected UILabel txtDescription;
        protected UILabel txtDetailDescription;
        protected UILabel txtOwnNum;
        protected GameObject item;
        protected BEBusinessEntity itemObject;

        /// <summary>
        /// The fields only get real references in BindControl; until then they stay null.
        /// </summary>
        public BaseDetail()
        {
            itemPanel = null;

            btnSell = null;
            btnCancel = null;
            txtName = null;
            txtDescription = null;
            txtDetailDescription = null;
            txtOwnNum = null;
        }

        public void Start()
        {
            BindControl();
        }

        /// <summary>
        /// Button handlers are assigned, not added, so running this twice does not register a click
        /// twice. A missing child path makes FindChild return null, and reading .gameObject from it
        /// then throws.
        /// </summary>
        protected void BindControl()
        {
            btnSell = gameObject.transform.FindChild("btnSell").gameObject;
            UIEventListener.Get(btnSell).onClick = OnSellClicked;
            btnCancel = gameObject.transform.FindChild("btnCancel").gameObject;
            UIEventListener.Get(btnCancel).onClick = this.OnCancelClicked;
            itemPanel = gameObject.transform.FindChild("itemPanel").gameObject;
            txtName = gameObject.transform.FindChild("itemPanel/txtName").gameObject.GetComponent<UILabel>();
            txtDescription = gameObject.transform.FindChild("itemPanel/txtDescription").gameObject.GetComponent<UILabel>();
            txtDetailDescription = gameObject.transform.FindChild("itemPanel/txtDetailDescription").gameObject.GetComponent<UILabel>();
            txtOwnNum = gameObject.transform.FindChild("itemPanel/bgOwnNum/txtOwnNum").gameObject.GetComponent<UILabel>();
        }

        /// <summary>
        /// The base version only rebinds the controls; overrides are expected to fill the labels
        /// after calling it.
        /// </summary>
        public virtual void SetValue(BEBusinessEntity itemObject)
        {
            BindControl();
        }

        /// <summary>
        /// Empty by default, so a click does nothing unless a subclass overrides this.
        /// </summary>
        public virtual void OnSellClicked(GameObject button){}
        public void OnCancelClicked(GameObject button)
        {
            SceneController.GetInstance().PopPrefab(1);
        }
    }
}
