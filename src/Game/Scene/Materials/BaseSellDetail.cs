/*
 * Base for sell screens where the player picks a quantity with a slider. BindControl finds the
 * controls by fixed child paths, wires the sell button and routes slider changes to OnDragSlider.
 * SetValue rebinds, places a ListItem prefab in the upper panel, fills in the name and
 * description, sets a starting slider position, and updates the counts once. OnDragSlider turns
 * the slider position into a selected count and shows the remainder of the maximum read from the
 * max label. The sell and prev/next hooks are left to subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;

namespace Game.Scene.Materials
{
    public class BaseSellDetail : MonoBehaviour
    {
        GameObject upPanel;

        GameObject btnSell;
        protected UILabel txtName;
        protected UILabel txtDescription;
        protected UILabel txtOwnNum;
        protected UILabel txtSelectedCount;
        protected UISlider slider;
        protected UILabel txtSellPrice;
        protected UILabel sliderMaxNum;
        protected GameObject item;
        protected BEBusinessEntity itemObject;
        /// <summary>
        /// Starts at -1; this class never changes it, so any use is up to subclasses.
        /// </summary>
        protected int currentIndex = -1;

        [HideInInspector]
        public int layerCount;

        public BaseSellDetail()
        {
            upPanel = null;
            slider = null;
            btnSell = null;
            txtName = null;
            txtDescription = null;
            txtOwnNum = null;
            txtSelectedCount = null;
            txtSellPrice = null;
            sliderMaxNum = null;
        }

        public void Start()
        {
            BindControl();
        }

        /// <summary>
        /// Private, unlike the other base detail classes, so subclasses reach it only through Start
        /// or SetValue.
        /// </summary>
        private void BindControl()
        {
            btnSell = gameObject.transform.FindChild("btnSell").gameObject;
            UIEventListener.Get(btnSell).onClick = this.OnSellClicked;
            slider = gameObject.transform.FindChild("bgCountSelect/countSelect").gameObject.GetComponent<UISlider>();
            sliderMaxNum = gameObject.transform.FindChild("bgCountSelect/countSelect/maxUnit/maxCount").gameObject.GetComponent<UILabel>();

            // The slider calls OnDragSlider by name through an EventDelegate. Assigning a new list
            // replaces the earlier handlers, so rebinding does not stack calls.
            var onDragDel = new List<EventDelegate>();
            var evenDel = new EventDelegate();
            evenDel.target = this;
            evenDel.methodName = "OnDragSlider";
            onDragDel.Add(evenDel);
            slider.onChange = onDragDel;




            txtName = gameObject.transform.FindChild("upPanel/txtName").gameObject.GetComponent<UILabel>();
            txtDescription = gameObject.transform.FindChild("upPanel/txtDescription").gameObject.GetComponent<UILabel>();
            txtOwnNum = gameObject.transform.FindChild("upPanel/bgOwnNum/txtOwnNum").gameObject.GetComponent<UILabel>();
            txtSelectedCount = gameObject.transform.FindChild("bgCountSelect/countSelect/bgSelectCount/txtSelectedCount").gameObject.GetComponent<UILabel>();
            txtSellPrice = gameObject.transform.FindChild("bgCountSelect/txtSellPrice").gameObject.GetComponent<UILabel>();
            upPanel = gameObject.transform.FindChild("upPanel").gameObject;
            // Resets the visible count to 1 each time the controls are bound.
            txtSelectedCount.text = "1";
        }


        public virtual void SetValue(BEBusinessEntity itemObject)
        {
            BindControl();

            // Each call creates another ListItem under upPanel, positioned at a fixed local
            // offset.
            item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
            item.transform.parent = upPanel.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = new Vector3(-221.75f, -8f, 0f);
            // The entity is stored before the labels are filled, so overrides can use itemObject
            // after calling the base method.
            this.itemObject = itemObject;
            txtName.text = itemObject.name;
            txtDescription.text = itemObject.description;
            // Sets a starting position and runs OnDragSlider directly, so the count labels are
            // right before the player touches the slider.
            slider.value = 0.1f;
            OnDragSlider();
        }

        public virtual void OnDragSlider()
        {
            // For values below 1 the count is the scaled value plus one, so position 0 still
            // selects 1. At exactly 1 it is value times steps. With numberOfSteps 10, a value of 0
            // gives 1, 0.5 gives 6 and 1 gives 10.
            int selectedCount = slider.value < 1 ? (int)(slider.value * slider.numberOfSteps) + 1 : (int)(slider.value * slider.numberOfSteps);
            txtSelectedCount.text = selectedCount.ToString();
            // The maximum is read back from the max label's text with int.Parse, so that label
            // must hold a plain integer. With max 12 and 6 selected, 6 is shown as owned.
            int ownNum = int.Parse(sliderMaxNum.text) - selectedCount;
            txtOwnNum.text = ownNum.ToString();
        }

        /// <summary>
        /// Empty in the base, so the sell button does nothing until a subclass overrides this.
        /// </summary>
        public virtual void OnSellClicked(GameObject button)
        {
            
        }


        public void OnCancelClicked(GameObject button)
        {
            SceneController.GetInstance().PopPrefab(1);
        }

        /// <summary>
        /// Empty hooks for stepping between items; the enable helpers below are empty too.
        /// </summary>
        public virtual void OnBtnPrevClicked(GameObject button){}

        public virtual void OnBtnNextClicked(GameObject button){}

        protected void SetPrevButtonEnabled(bool enable)
        {
        }

        protected void SetNextButtonEnabled(bool enable)
        {
        }

        /// <summary>
        /// The popup button type is ignored: any result pops one prefab.
        /// </summary>
        public void RequestSuccessful(PopupButtonType buttonType)
        {
            SceneController.GetInstance().PopPrefab(1);
        }
    }
}
