/*
 * Lets the player page through one tutorial list and pick an entry: weapon categories when
 * currentPage is "0040", elements otherwise. Init loads the page's JSON list from
 * TutorialController, lays one icon per entry 640 units apart in the wrap grid, and wires the
 * buttons and scroll events. Drags and the next and previous buttons all end in updateIndex, which
 * turns the spring target's x into a wrapped index and refreshes the points and the text. Confirm
 * stores that index in the shared step data, where TutorialCharaConfirm reads it back, and then
 * moves to the next page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Util;
using Game.Scene.Common;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Language;
using LitJson;

namespace Game.Scene.Tutorial
{
    public class TutorialElement : TutorialUnitBase
    {

        public UIScrollView scrollView;
        public UIWrapContent scrollGrid;
        public GameObject confirmBtn;
        public GameObject nextBtn;
        public GameObject prevBtn;
        public UISprite smallIcon;
        public UILabel elementName;
        public UILabel elementDescrption;
        private SpringPanel scrollPanel;
        private List<JsonData> data;

        // Use this for initialization
        void Start()
        {
            Init();
        }

        public override void Init(){

            base.Init();
            currentIndex=0;
            this.scrollView.onDragFinished += scrollViewDragFinished;
            // The SpringPanel is added if it is missing, because the next and previous buttons
            // write its target.
            scrollPanel = this.scrollView.gameObject.GetComponent<SpringPanel>();
            if (scrollPanel == null) {
                scrollPanel = this.scrollView.gameObject.AddComponent<SpringPanel>();
            }
            scrollPanel.onFinished = changePointIndex;

            UIEventListener.Get(this.confirmBtn).onClick = onConfirmBtnClick;

            UIEventListener.Get(this.nextBtn).onClick = onNextBtnClick;

            UIEventListener.Get(this.prevBtn).onClick = onPrevBtnClick;
            this.data = TutorialController.getInstance().getDataByPage(this.currentPage);
            this.dialogTitle.text = LanguageJP.TutorialBattleStep_GALDETRA;

            // On the weapon page, the small icon and the "top" child are hidden, and changeDesc
            // then skips the icon.
            if (this.currentPage == "0040")
            {
                this.description.text=LanguageJP.TutorialWeaponList_Text;
                this.smallIcon.gameObject.SetActive(false);
                this.transform.FindChild("top").gameObject.SetActive(false);
            }
            else
            {
                this.description.text=LanguageJP.TutorialElementList_Text;
            }

            initscrollViewData();

        }

        /// <summary>
        /// Each item is placed at 640 times the current objectList count, so the first three sit at
        /// 0, 640 and 1280. After that, one point is created per entry and the text shows entry 0.
        /// </summary>
        private  void initscrollViewData(){

            foreach (JsonData item in data)
            {

                GameObject iconItem = (GameObject)GameObject.Instantiate(Resources.Load("prefab/TutorialListIcon"));
                iconItem.name = item["largeImg"].ToString();
                iconItem.transform.parent = this.scrollGrid.transform;
                iconItem.transform.localPosition = new Vector3(640f * objectList.Count, 0f, 0f);
                iconItem.transform.localScale = Vector3.one;
                iconItem.GetComponent<UISprite>().spriteName = item["largeImg"].ToString();
                iconItem.GetComponent<UISprite>().MakePixelPerfect();
                this.objectList.Add(iconItem);

            }
            this.addPoint(data.Count);
            this.changeDesc();

        }

        /// <summary>
        /// Recomputes the index from the spring target once a drag is released.
        /// </summary>
        void scrollViewDragFinished()
        {
            this.updateIndex();
        }


        void onConfirmBtnClick(GameObject button){
            if (this.currentPage == "0040")
            {
                // Stores the entry's position in the page list, not its id. TutorialCharaConfirm
                // looks the entry up again by this position.
                TutorialController.getInstance()._stepData.weaponCatergory = currentIndex;
            }
            else
            {
                TutorialController.getInstance()._stepData.elemental = currentIndex;
            }
            TutorialController.getInstance().NextPage(this.currentPage,this.gameObject);
        }

        void onNextBtnClick(GameObject button){

            // Each button press moves the spring target by 640 units, the step updateIndex divides
            // by.
            scrollPanel.target.x-=640f;
            this.scrollPanel.enabled=true;
            this.updateIndex();
        }

        /// <summary>
        /// Mirrors onNextBtnClick: +640 moves one item back.
        /// </summary>
        void onPrevBtnClick(GameObject button){

            scrollPanel.target.x+=640f;
            this.scrollPanel.enabled=true;
            this.updateIndex();
        }

        void updateIndex(){

            // Maps the scroll offset to a list index that wraps both ways. With 4 items, target x
            // = -2560 gives 4 % 4 = 0, and x = 640 gives -1 % 4 = -1, corrected to 3 below.
            this.currentIndex=-Mathf.RoundToInt(scrollPanel.target.x)/640%this.data.Count;
            // The division truncates toward zero before the modulo, so an in-between target such
            // as x = -900 counts as index 1. C# keeps the sign in %, and this branch corrects a
            // negative result.
            if(this.currentIndex<0){
                this.currentIndex+=this.data.Count;
            }
            this.changePointIndex();
            this.changeDesc();
        }

        /// <summary>
        /// Reads name and desc from the current entry, and updates the icon only while smallIcon is
        /// active.
        /// </summary>
        void changeDesc(){
            JsonData item=this.data[currentIndex];
            if(this.smallIcon.gameObject.activeSelf){
                this.smallIcon.spriteName=item["icon"].ToString();
            }
            this.elementName.text=item["name"].ToString();
            this.elementDescrption.text=item["desc"].ToString();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
