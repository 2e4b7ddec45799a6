/*
 * A list cell that shows one equipment item for selection and hands the chosen item back to the
 * screen that opened the list. SetItem fills the cell, and a null item turns it into a remove
 * entry with only the remove button visible. Clicked passes the stored item, which may be null, to
 * qualityUp and/or forge, whichever is set, and then pops one prefab to close the list. When
 * maxItemOnly is set, items with qualityUpType 1 are greyed out and their clicks are ignored.
 */
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using UnityEngine;


namespace Game.Scene.Equipment
{
    public class QualityUpItemCellScript : MonoBehaviour
    {
        [HideInInspector]
        public EquipmentGenerateEnhance forge = null;
        [HideInInspector]
        public EquipmentQualityUp qualityUp = null;
        [HideInInspector]
        public Game.BusinessEntities.BEEquipmentItem item = null;
        [HideInInspector]
        public bool maxItemOnly = false;

        public GameObject img;
        public UILabel numberText;
        public GameObject BG;
        public GameObject number;
        public GameObject removeButton;

        public void SetItem(Game.BusinessEntities.BEEquipmentItem item2)
        {
            item = item2;
            // A null item marks the entry that clears the current selection, so the icon,
            // background and count are hidden and the method stops before any item field is read.
            if (item2 == null)
            {
                removeButton.SetActive(true);
                BG.SetActive(false);
                img.SetActive(false);
                number.SetActive(false);
                return;
            }
            removeButton.SetActive(false);
			BG.SetActive(true);
			img.SetActive(true);
			number.SetActive(true);
			
            // Greying tints only the UISprite components on direct children of this cell; deeper
            // descendants are not visited.
            if (maxItemOnly && item != null && item.qualityUpType == 1)
            {
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    var element = gameObject.transform.GetChild(i).gameObject;
                    if (element.GetComponent<UISprite>() != null)
                    {
                        element.GetComponent<UISprite>().color = Color.gray;
                    }
                }
            }
            img.GetComponent<UISprite>().atlas = SceneCommon.CONTENTS_ATLAS;
            img.GetComponent<UISprite>().spriteName = item.image;
            img.GetComponent<UISprite>().MakePixelPerfect();

            // The count is capped for display: 150 shows "99", 42 shows "42".
            numberText.text = item.gainedNumber >= 100 ? "99" : item.gainedNumber.ToString();
        }

        public void Clicked()
        {
            // This is the same test that greys the cell in SetItem, so a greyed cell gives no
            // sound and no selection.
            if (maxItemOnly && item != null && item.qualityUpType == 1)
                return;
            (new CriAtomSourceCreator()).CreateSE("SE_010001");
            // A MonoBehaviour tests false when it is null or destroyed. If both targets are set,
            // both receive the same item.
            if (qualityUp)
            {
                qualityUp.SetQualityUpItem(item);
            }
            if (forge)
            {
                forge.OnSelectItemReBack(item);
            }

            // The list closes after the item has been delivered, so the receivers run while the
            // list prefab is still on the stack.
            SceneController.GetInstance().PopPrefab(1);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
