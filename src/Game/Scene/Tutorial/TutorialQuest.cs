/*
 * Runs the quest-selection part of the tutorial as a page state machine keyed on
 * TutorialController's currentPage. Each tap on the full-screen TutorialBackground either advances
 * the page, shows or hides the tutorial dialog, or starts a step that copies a real UI button onto
 * this overlay and adds a pointer to it. Clicking those copies pushes the real screens one after
 * another: the chapter's quest list, guest selection for quest 1010101, and party/item selection,
 * whose button copy hides the overlay. canMoveStep holds background taps while a copied button
 * waits to be clicked, and enableClick, restored by Update, throttles taps on the later pages.
 * ErrorPopupCallBack records a communication error and rewinds to page Q0090.
 */
using Game.Language;
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Quest;
using Game.Scene.Common;
using Game.BusinessEntities;

namespace Game.Scene.Tutorial
{
    public class TutorialQuest : MonoBehaviour
    {
        private static System.Collections.Generic.Dictionary<string, int> st;
        /// <summary>
        /// The full-screen sprite whose clicks drive every page transition in OnBackGroundClick.
        /// </summary>
        private UISprite background;
        [HideInInspector]
        public GameObject dialog;
        [HideInInspector]
        public GameObject cloneObjet1;
        public GameObject cloneObjet2;
        /// <summary>
        /// False while a copied button must be clicked before background taps may advance; the
        /// click handlers set it back to true.
        /// </summary>
        private bool canMoveStep = true;
        /// <summary>
        /// Starts false and is set true by Update within half a second; the Q0060, Q0090 and Q0100
        /// taps clear it again.
        /// </summary>
        private bool enableClick;
        private float timeCount = 0.0f;

        [HideInInspector]
        private bool allowClick = true;

        /// <summary>
        /// Static so ErrorPopupCallBack can set it without an instance; while it is true, HideAll
        /// leaves the overlay active.
        /// </summary>
        private static bool isComunicationError = false;

        private void Update()
        {
            // The timer runs all the time, not only after a tap, so re-enabling is measured from
            // the last reset; e.g. if timeCount is at 0.4 s when a tap clears enableClick, taps
            // are accepted again about 0.1 s later.
            timeCount += Time.deltaTime;
            if (timeCount > 0.5f)
            {
                timeCount = 0.0f;
                enableClick = true;
            }
        }

        private void Start()
        {
            // Requires a child named TutorialBackground that has a UISprite, or Start throws.
            background =
                gameObject.transform.FindChild("TutorialBackground").GetComponent<UISprite>();
            UIEventListener.Get(background.gameObject).onClick = OnBackGroundClick;
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = false;
            }
        }

        public void OnBackGroundClick(GameObject go)
        {
            (new CriAtomSourceCreator()).CreateSE("SE_010001");
            switch (TutorialController.getInstance().currentPage)
            {
                case "Q0010":
                    HideDlg();
                    TutorialController.getInstance().currentPage = "Q0020";
                    ShowDlg();
                    break;
                case "Q0020":
                    TutorialController.getInstance().currentPage = "Q0025";
                    ShowDlg();
                    break;
                case "Q0025":
                    TutorialController.getInstance().currentPage = "Q0040";
                    HideDlg();
                    QuestChapterSelect();
                    // Taps on Q0040 now do nothing until the chapter copy is clicked, because that
                    // click sets canMoveStep back to true.
                    canMoveStep = false;
                    break;
                case "Q0040":
                    if (canMoveStep)
                    {
                        TutorialController.getInstance().currentPage = "Q0055";
                        canMoveStep = false;
                        background.SetDimensions(645, 1136);
                        HideDlg();
                        QuestSelect();
                    }
                    break;
                case "Q0060":
                    TutorialController.getInstance().currentPage = "Q0080";
                    HideDlg();
                    // Invoke looks the method up by its string name, so renaming
                    // GestSelectItemClicked silently stops this step; the same holds for
                    // coloneQuestButton and HideAll.
                    Invoke("GestSelectItemClicked", 0.1f);
                    canMoveStep = false;
                    enableClick = false;
                    break;
                case "Q0080":
                    // Needs both the party/item screen to have been opened (PartySelectItemClicked
                    // sets canMoveStep) and the half-second throttle to have passed.
                    if (canMoveStep && enableClick)
                    {
                        enableClick = false;
                        TutorialController.getInstance().currentPage = "Q0090";
                        ShowDlg();
                    }
                    break;
                case "Q0090":
                    // Cleared before the final button is built, so a later HideAll is able to hide
                    // the overlay.
                    isComunicationError = false;
                    if (enableClick)
                    {
                        enableClick = false;
                        Invoke("coloneQuestButton", 0.35f);
                    }

                    if (SceneController.sharedInstance != null)
                    {
                        SceneController.GetInstance().disableAndroidBack = false;
                    }
                    break;
                case "Q0100":
                    // Last page: taps only reset the throttle flag, and the overlay waits for the
                    // final button copy to be clicked.
                    enableClick = false;
                    break;
            }
        }

        private void HideAll()
        {
            // Called one second after the final button is clicked; if ErrorPopupCallBack ran in
            // that second, the overlay stays visible for the retry.
            if (!isComunicationError)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reparents the copy under the overlay and sets its clickability. When the root has no
        /// collider, it assumes a BoxCollider on a child, and a copy with neither throws.
        /// </summary>
        private void ShowStepButton(GameObject go, bool enable = true)
        {
            go.transform.parent = this.transform;
            if (go.collider != null)
            {
                go.collider.enabled = enable;
            }
            else
            {
                go.GetComponentInChildren<BoxCollider>().enabled = enable;
            }

            // Turning the object off and on again makes its components receive their disable and
            // enable callbacks.
            go.SetActive(false);
            //Send event
            go.SetActive(true);

            //把panel砍掉
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }
        }

        /// <summary>
        /// Builds the last step: a copy of the real party/item-select button that keeps its
        /// original click handler and also, through TutorialButton, clears both flags and schedules
        /// HideAll one second later.
        /// </summary>
        private void coloneQuestButton()
        {
            Destroy(cloneObjet1);
            background.SetDimensions(645, 1136);
            HideDlg();
            cloneObjet1 = CloneButton (GameObject.Find ("QuestPartyItemSelect/Button"), true, delegate
            {
                canMoveStep = false;
                isComunicationError = false;
                var tutorial = FindObjectOfType(typeof (QuestPartyItemSelectScript)) as QuestPartyItemSelectScript;
                Invoke("HideAll", 1.0f);
            }
            );
            this.ShowStepButton(cloneObjet1);

            //隱藏劍發閃亮特效
            LightShakeEffect[] lights = cloneObjet1.GetComponents<LightShakeEffect>();
            if (lights != null)
            {
                foreach (LightShakeEffect light in lights)
                {
                    Destroy(light);
                }
            }

            var pointerNode = TutorialController.addPointer(new Vector3(0, 119.7f, 0), TutorialDirection.Down,
                cloneObjet1);
            Destroy(pointerNode.GetComponent<UIPanel>());
            // Set after the copy is built; on Q0100, background taps change nothing else.
            TutorialController.getInstance().currentPage = "Q0100";
        }

        /// <summary>
        /// Entry point: on page Q0090, it goes straight to the final button copy; otherwise it
        /// shows the dialog for the current page.
        /// </summary>
        public void Init()
        {
            if (TutorialController.getInstance().currentPage == "Q0090")
            {
                coloneQuestButton();
            }
            else
            {
                ShowDlg();
            }
        }

        private void ShowDlg()
        {
            // The dialog text is chosen by currentPage, so every page change must be made before
            // ShowDlg is called.
            dialog = TutorialController.getInstance().showSecondDialg
                (TutorialController.getInstance().currentPage, this.gameObject);
            dialog.layer = 11;
            dialog.gameObject.SetActive(true);
        }

        private void HideDlg()
        {
            if (dialog != null)
            {
                dialog.layer = 9;
                dialog.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs when the guest row copy is clicked. It reopens canMoveStep for the Q0080 tap,
        /// removes both copies, and pushes the party/item screen for quest 1010101 with the first
        /// guest, which throws if the guest list is empty.
        /// </summary>
        public void PartySelectItemClicked(GameObject go)
        {
            canMoveStep = true;
            Destroy(cloneObjet1);
            Destroy(cloneObjet2);
            GameObject partySelect = InstantiateUtil.InstantiateObject("QuestPartyItemSelect",
                "prefab/QuestPartyItemSelect", Vector3.zero, Vector3.one,
                GameObject.Find("coreContainer").transform);
            List<BEFriendInfo> friends = BEPlayerInfoManager.GetGuestPlayerList();
            partySelect.GetComponent<QuestPartyItemSelectScript>().friendInfo = friends[0];
            partySelect.GetComponent<QuestPartyItemSelectScript>().quest = BEQuest.QuestOfMastId(1010101);
            BattleEnemyDropManager.battleGuest = friends[0];
            SceneController.GetInstance().PushPrefabWithName(partySelect, LanguageJP.QuestPartyItemSelect, false);
        }

        /// <summary>
        /// Copies the first guest row onto the overlay. Assigning the copy's parent and
        /// localPosition first puts it exactly on the original; the later reparent keeps that world
        /// position.
        /// </summary>
        public void GestSelectItemClicked()
        {
            Destroy(cloneObjet1);
            GameObject button = GameObject.Find("guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem0");
            cloneObjet2 = Instantiate(button) as GameObject;
            cloneObjet2.name = "GestSelectItemClone";
            cloneObjet2.transform.parent = button.transform.parent;
            cloneObjet2.transform.localScale = Vector3.one;
            cloneObjet2.transform.localPosition = button.transform.localPosition;
            cloneObjet2.transform.parent = this.transform;
            cloneObjet2.GetComponent<BoxCollider>().enabled = true;
            // Only the row's root collider stays active, so clicks cannot land on the face or
            // bonus button inside the copy.
            cloneObjet2.transform.FindChild("Face").GetComponent<BoxCollider>().enabled = false;
            cloneObjet2.transform.FindChild("bonusButton").GetComponent<BoxCollider>().enabled = false;
            // Without its UIDragScrollView, the copy no longer scrolls the list behind it.
            Destroy(cloneObjet2.GetComponent<UIDragScrollView>());

            var pointerNode = TutorialController.addPointer(new Vector3(0, 114, 0), TutorialDirection.Down,
                cloneObjet2);

            Destroy(pointerNode.GetComponent<UIPanel>());
            UIEventListener.Get(cloneObjet2).onClick = PartySelectItemClicked;
        }

        /// <summary>
        /// Same copy-and-point pattern as GestSelectItemClicked, applied to the list entry named
        /// 1010101, drawn at sprite depth 1.
        /// </summary>
        public void QuestSelect()
        {
            Destroy(cloneObjet1);
            GameObject button = GameObject.Find("grid/1010101");
            cloneObjet1 = Instantiate(button) as GameObject;
            cloneObjet1.name = "QuestSelectItemClone";
            cloneObjet1.transform.parent = button.transform.parent;
            cloneObjet1.transform.localScale = Vector3.one;
            cloneObjet1.transform.localPosition = button.transform.localPosition;
            cloneObjet1.transform.parent = this.transform;
            cloneObjet1.GetComponent<BoxCollider>().enabled = true;
            cloneObjet1.GetComponent<UISprite>().depth = 1;
            Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
            var pointerNode = TutorialController.addPointer(new Vector3(0, 112, 0), TutorialDirection.Down,
                cloneObjet1);

            Destroy(pointerNode.GetComponent<UIPanel>());
            cloneObjet1.GetComponent<BoxCollider>().enabled = true;
            UIEventListener.Get(cloneObjet1).onClick = QuestSelectItemClicked;
        }

        /// <summary>
        /// Also registered on every row built by PrepareEntityForTheAwesomeTableViewFromMap, so any
        /// quest row opens guest selection for quest 1010101, whichever row was tapped. It sets
        /// page Q0060 and hides the overlay while the guest screen is pushed.
        /// </summary>
        public void QuestSelectItemClicked(GameObject go)
        {
            canMoveStep = true;
            TutorialController.getInstance().currentPage = "Q0060"; //Q0060
            gameObject.SetActive(false);
            GameObject obj = (GameObject) Instantiate(Resources.Load("prefab/QuestGuestSelect"));
            obj.name = "guestSelect";
            var questId = 1010101;
            QuestInfoCacheManager.SetActiveQuestId(questId);
            obj.GetComponent<QuestGuestSelectScript>().quest = BEQuest.QuestOfMastId(questId);
            PlayerSceneData.GetInstance().isQuestSpecial = false;
            SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.QuestGuestSelect, false);
            Destroy(cloneObjet1);
        }

        public void QuestChapterSelect()
        {
            Destroy(cloneObjet1);
            // Copies the chapter button map_101 and gives the copy the original's chapter data,
            // since cloning the object alone does not carry it.
            GameObject button = GameObject.Find("chapterGrid/map_101") as GameObject;
            cloneObjet1 = Instantiate(button) as GameObject;
            cloneObjet1.name = "QuestChapterSelectItemClone";
            cloneObjet1.transform.parent = button.transform.parent;
            cloneObjet1.transform.localScale = Vector3.one;
            cloneObjet1.transform.localPosition = button.transform.localPosition;
            cloneObjet1.transform.parent = this.transform;
            cloneObjet1.GetComponent<BoxCollider>().enabled = true;

            BEQuestChapter questChapter = button.GetComponent<QuestChapterSelectItem>().GetBEQuestChapter();
            cloneObjet1.GetComponent<QuestChapterSelectItem>().SetMapInfo(questChapter);
            PlayerSceneData.GetInstance().tempCharpterId = questChapter.masterChapter.ID;
            var pointerNode = TutorialController.addPointer(new Vector3(0, 112, 0), TutorialDirection.Down,
                cloneObjet1);

            Destroy(pointerNode.GetComponent<UIPanel>());
            Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
            UIEventListener.Get(cloneObjet1).onClick = QuestChapterSelectItemClicked;
        }

        public void QuestChapterSelectItemClicked(GameObject go)
        {
            // Guard against a second click starting a second push of the quest list.
            if (!allowClick)
            {
                return;
            }

            allowClick = false;
            canMoveStep = true;
            gameObject.SetActive(false);
            List<BEQuestWorld> worlds = BEQuestInfoManager.GetAllQuestWorlds();
            // Always uses the first world, its first chapter and that chapter's first group,
            // regardless of which chapter is shown.
            List<BEQuestChapter> chapters = worlds[0].GetChapters(false);
            BEQuestChapter chapter = chapters[0];
            List<BEQuestGroup> groups = chapter.GetQuestGroups(false);
            List<BEQuest> quests = groups[0].GetQuests(false);
            // The battle background comes from the group's last quest; e.g. with three quests, it
            // is taken from quests[2].
            QuestInfoCacheManager.m_quest_battle_background_id = quests[quests.Count - 1].masterQuest.
                m_quest_battle_background_id;
            QuestInfoCacheManager.worldId = chapter.GetMastWorld().ID;
            QuestInfoCacheManager.chapterId = chapter.masterChapter.ID;
            PlayerSceneData.GetInstance().tempWorldId = chapter.GetMastWorld().ID;
            PlayerSceneData.GetInstance().tempCharpterId = chapter.masterChapter.ID;
            GameObject questCollect = (GameObject) Instantiate(Resources.Load("prefab/QuestCollectonView"));
            QuestCollectionViewScript script = questCollect.GetComponent<QuestCollectionViewScript>();
            questCollect.GetComponent<QuestCollectionViewScript>().list =
                PrepareEntityForTheAwesomeTableViewFromMap(chapter);
            questCollect.GetComponent<QuestCollectionViewScript>().title = chapter.GetMastWorld().name;
            SceneController.GetInstance().PushPrefabWithName(questCollect, string.Empty, false);
            Destroy(cloneObjet1);
        }

        //重建按鈕物件，但不複製原物件的所有屬性，包括 UIEventListener 
        private GameObject CloneButton(GameObject obj, bool cloneEvent = true,
            TutorialButton.ClickDelegate callback = null)
        {
            GameObject btnClone = Object.Instantiate(obj) as GameObject;
            btnClone.transform.parent = obj.transform.parent;
            btnClone.transform.transform.localScale = obj.transform.localScale;
            btnClone.transform.transform.localPosition = obj.transform.localPosition;

            // 要考慮有些按鈕設定是讓 UIEventTrigger 去執行，且 collider 在子物件
            if (cloneEvent)
            {
                GameObject src = null;
                GameObject clone = null;
                // When the root has no collider, the first collider found in children is used on
                // both the original and the copy, which relies on the two hierarchies having the
                // same order.
                if (obj.collider == null)
                {
                    src = obj.GetComponentInChildren<Collider>().gameObject;
                    clone = btnClone.GetComponentInChildren<Collider>().gameObject;
                }
                else
                {
                    src = obj;
                    clone = btnClone;
                }

                var lstn = src.GetComponent<UIEventListener>();
                var trgr = src.GetComponent<UIEventTrigger>();
                // Only onClick is copied, and a UIEventListener takes precedence over a
                // UIEventTrigger; if there is neither, the copy gets no handler here.
                if (lstn != null)
                {
                    clone.GetComponent<UIEventListener>().onClick = lstn.onClick;
                }
                else if (trgr != null)
                {
                    clone.GetComponent<UIEventTrigger>().onClick = trgr.onClick;
                }

                //拿掉拖曳
                Destroy(clone.GetComponent<UIDragScrollView>());
            }

            btnClone.AddComponent<TutorialButton>().SetClickCallback(callback);
            return btnClone;
        }

        /// <summary>
        /// Builds one entity per quest group, in group order: the group item is the cell, and the
        /// group's quests are its sub-cells.
        /// </summary>
        private List<CollectionViewWithHeaderGridCellEntity> PrepareEntityForTheAwesomeTableViewFromMap
            (BEQuestChapter chapter)
        {
            List<CollectionViewWithHeaderGridCellEntity> ret = new List<CollectionViewWithHeaderGridCellEntity>();
            List<BEQuestGroup> groups = chapter.GetQuestGroups(false);

            for (int x = 0; x < groups.Count; x++)
            {
                var value = new CollectionViewWithHeaderGridCellEntity();
                GameObject obj = (GameObject) InstantiateUtil.InstantiateObject("QuestGroupSelectItem",
                    "prefab/QuestGroupSelectItem",
                    Vector3.zero, Vector3.one, null);
                obj.name = string.Format("questGroup_{0}", groups[x].masterGroup.quest_group_order.ToString());
               
                obj.GetComponent<QuestGroupSelectItem>().SetQuestGroupInfo(groups[x]);
                value.cell = obj;
                value.subCellEntities = new List<CollectionViewWithHeaderGridCellEntity>();
                List<BEQuest> quests = groups[x].GetQuests(false);
                // Quests are added last to first, and a header of height 100 goes in before the
                // first row; e.g. quests A, B, C give header(C's description), C, B, A.
                for (int y = quests.Count - 1; y >= 0; y--)
                {
                    if (y == quests.Count - 1)
                    {
                        GameObject headerObj = (GameObject) InstantiateUtil.InstantiateObject("QuestQuestSelectItem",
                            "prefab/QuestHeaderDescription",
                            Vector3.zero, Vector3.one, null);
                        headerObj.name = "questGroup_" + quests[y].masterQuest.ID.ToString();
                        headerObj.transform.FindChild("LabelRed").gameObject.GetComponent<UILabel>().text =
                            quests[y].masterQuest.description;
                        headerObj.transform.FindChild("LabelWhite").gameObject.GetComponent<UILabel>().text =
                            groups[x].masterGroup.description;
                        CollectionViewWithHeaderGridCellEntity headerValue = new CollectionViewWithHeaderGridCellEntity();
                        headerValue.cell = headerObj;
                        headerValue.cellHeight = 100f;
                        value.subCellEntities.Add(headerValue);
                    }

                    GameObject obj2 = (GameObject) InstantiateUtil.InstantiateObject("QuestQuestSelectItem",
                        "prefab/QuestQuestSelectItem",
                        Vector3.zero, Vector3.one, null);
                    obj2.name = quests[y].masterQuest.ID.ToString();
                    obj2.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text =
                        quests[y].masterQuest.name;
                    GameObject clear = obj2.transform.FindChild("Label").gameObject;
                    GameObject newIcon = obj2.transform.FindChild("NewBg").gameObject;
                    string clearBgName = string.Empty;
                    UISprite clearSprite = obj2.transform.FindChild("Bg").gameObject.GetComponent<UISprite>();
                    // World ID 1 and 2 have their own list background; every other ID uses the ggo
                    // one.
                    switch (chapter.GetMastWorld().ID)
                    {
                        case 1:
                            clearBgName = "listBg_sao";
                            break;
                        case 2:
                            clearBgName = "listBg_alo";
                            break;
                        default:
                            clearBgName = "listBg_ggo";
                            break;
                    }
                    clearSprite.spriteName = clearBgName;
                    obj2.transform.FindChild("LockBG").gameObject.SetActive(quests[y].isLocked);
                    
                    // State precedence: locked shows the key count, then new, then cleared, and
                    // otherwise the label sprite is blanked.
                    if (quests[y].isLocked)
                    {
                        obj2.transform.FindChild("LockBG/keyBG/keyValue").GetComponent<UILabel>().text =
                            string.Format("x{0}", quests[y].player_key_item_num);
                    }
                    else if (quests[y].IsNew())
                    {
                        clear.GetComponent<UISprite>().spriteName = "02_Quest_New_tag";
                        NewIconTweenDrive.DriveNewIconTweenAnimation(newIcon);
                    }
                    else if (quests[y].isCleared)
                    {
                        newIcon.SetActive(false);
                        switch (chapter.GetMastWorld().ID)
                        {
                            case 1:
                                clear.GetComponent<UISprite>().spriteName = "clearIcon_sao";
                                break;
                            case 2:
                                clear.GetComponent<UISprite>().spriteName = "clearIcon_alo";
                                break;
                            default:
                                clear.GetComponent<UISprite>().spriteName = "clearIcon_ggo";
                                break;
                        }
                    }
                    else
                    {
                        newIcon.SetActive(false);
                        clear.GetComponent<UISprite>().spriteName = string.Empty;
                    }
                    // Elemental IDs 1 to 3 pick a numbered icon, e.g. 2 gives "icon_element_2"; 0,
                    // negatives and 4 or more give "icon_element_all".
                    obj2.transform.FindChild("Bg/singleElemental/Elemental").
                        GetComponent<UISprite>().spriteName = quests[y].masterQuest.m_elemental_id > 0 &&
                        quests[y].masterQuest.m_elemental_id < 4 ? "icon_element_" +
                        quests[y].masterQuest.m_elemental_id : "icon_element_all";
                    obj2.transform.FindChild("BattleText").gameObject.GetComponent<UILabel>().text =
                        quests[y].masterQuest.battle_num.ToString();
                    obj2.transform.FindChild("QPText").gameObject.GetComponent<UILabel>().text =
                        quests[y].masterQuest.required_stamina.ToString();
                    UIEventListener.Get(obj2).onClick = QuestSelectItemClicked;
                    CollectionViewWithHeaderGridCellEntity subValue = new CollectionViewWithHeaderGridCellEntity();
                    subValue.cell = obj2;
                    value.subCellEntities.Add(subValue);
                }
                ret.Add(value);
            }
            return ret;
        }

        /// <summary>
        /// Static callback for the communication error popup. It keeps the overlay from being
        /// hidden, closes the popup, sets the page back to Q0090 so a later Init rebuilds the final
        /// button copy, and asks TutorialController for the quest tutorial again.
        /// </summary>
        public static void ErrorPopupCallBack()
        {
            isComunicationError = true;
            SceneController.GetInstance().ClosePopup (false);
            TutorialController.getInstance ().currentPage = "Q0090";
            TutorialController.TutorialSecond (TutorialSecondPageType.Quest);
        }
    }
}
