/*
 * Displays one equipment recipe as a row in a production list. SetProduceValue loads the recipe's
 * produce data and fills the four stat labels, quality sprite, name and (for weapons only)
 * category name. It also builds a ListItem icon as a child object. If isSpecialEffect is set
 * before that call, its last step, resetPosition, rearranges the labels and fills the effect
 * description. A click on the row, wired only when SetProduceValue is asked to, opens the
 * material-select screen for this recipe unless isFirstLaunch is set.
 */
using System;
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Equipment
{
	public class EquipmentGenerateItem : MonoBehaviour
	{
		public UISprite txtQuality;
		public GameObject lblQuality;
		public UILabel txtINT;
		public UILabel txtSTR;
		public UILabel txtVIT;
		public UILabel txtMen;
		public UILabel txtINTOri;
		public UILabel txtSTROri;
		public UILabel txtVITOri;
		public UILabel txtMenOri;
		public UILabel txtName;
		public UILabel txtCategoryName;
		public UILabel txtNewFlag;
		/// <summary>
		/// No field backs this property: it reads and writes the inverted active state of
		/// allowProduceFlag, so setting false shows the flag and setting true hides it.
		/// </summary>
		public System.Boolean allowProduce {
			get {
				return !allowProduceFlag.activeSelf;
			}
			set {
				allowProduceFlag.SetActive(!value);
			}
		}
		public GameObject background;
		public GameObject selectedMask;
		public GameObject allowProduceFlag;
		public GameObject itemSeparator;
		public GameObject special;

		public System.Boolean isSpecialEffect;
		public bool changeFlagPosition;
		
		private int equipmentId;
		
		[HideInInspector]
		public ListItem itemScript;
		[HideInInspector]
		public BEEquipment equipmentProduce;
		
		[HideInInspector]
		public bool allowClick;
		[HideInInspector]
		public bool isFirstLaunch;
		
		private CommonWordAnimation wordAnimation;
		
		public bool isShowAllowProduceFlag;
		
		/// <summary>
		/// Reads equipmentProduce, so call it only after SetProduceValue. Non-weapons always hide
		/// the quality label whatever show says.
		/// </summary>
		public void ShowQuality(Boolean show){
			if (equipmentProduce.type == EquipmentType.EquipmentWeapon) {
				lblQuality.SetActive(show);
			} else {
				lblQuality.SetActive(false);
			}
		}  

		public void Start()
		{
		}
		
		
		public ListItem GetItem()
		{
			return this.itemScript;
		}
		
		/// <summary>
		/// Only the "Ori" labels are shown, each without its arrow, so the row shows plain values
		/// rather than a before/after comparison. LoadProduceData runs first because the stats and
		/// checks below read the recipe's produce data.
		/// </summary>
		public void SetProduceValue(BEEquipment equipmentProduce, bool itemAllowClick = false) {
			this.equipmentProduce = equipmentProduce;
			equipmentProduce.LoadProduceData();
			
			txtINT.gameObject.SetActive(false);	
			txtINTOri.gameObject.SetActive(true);
			txtINTOri.transform.FindChild("arrow").gameObject.SetActive(false);
			// The [ffd200]…[-] wrapper is NGUI colour markup around the formatted number.
			txtINTOri.text = string.Format(@"[ffd200]{0}[-]", TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.intl));

			txtSTR.gameObject.SetActive(false);	
			txtSTROri.gameObject.SetActive(true);
			txtSTROri.transform.FindChild("arrow").gameObject.SetActive(false);
			txtSTROri.text = string.Format(@"[ffd200]{0}[-]", TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.str));
			
			txtVIT.gameObject.SetActive(false);	
			txtVITOri.gameObject.SetActive(true);
			txtVITOri.transform.FindChild("arrow").gameObject.SetActive(false);
			txtVITOri.text = string.Format(@"[ffd200]{0}[-]", TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.vit));

			txtMen.gameObject.SetActive(false);	
			txtMenOri.gameObject.SetActive(true);
			txtMenOri.transform.FindChild("arrow").gameObject.SetActive(false);
			txtMenOri.text = string.Format(@"[ffd200]{0}[-]", TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.men));
			
			// When isShowAllowProduceFlag is false, the flag keeps whatever state it already had.
			if (isShowAllowProduceFlag) {
				allowProduce = equipmentProduce.checkIngredientsEnough();
			}

			if (equipmentProduce.quality != null) {
				// The sprite name is the fixed prefix followed by the quality ID, so ID 3 gives
				// "sharpText003". MakePixelPerfect then resizes the sprite to its native size.
				txtQuality.spriteName = "sharpText00" + equipmentProduce.quality.ID;
				txtQuality.MakePixelPerfect();
			}
			if (equipmentProduce.type == EquipmentType.EquipmentWeapon) {
				txtCategoryName.gameObject.SetActive(true);
				txtCategoryName.text = equipmentProduce.weaponCategoryName;
			} else {
				txtCategoryName.gameObject.SetActive(false);
			}
			
			txtName.text = equipmentProduce.name;
			
			// Each call creates a new icon under this row. The local scale is set back to 1
			// because changing the parent keeps world scale.
			GameObject itemGo = GameObject.Instantiate(Resources.Load("prefab/ListItem")) as GameObject;
			itemGo.name = "equipmentItem";
			itemGo.transform.parent = gameObject.transform;
			itemGo.transform.localScale = new Vector3(1f, 1f, 1f);
			itemGo.transform.localPosition = new Vector3(-222f, -8f, 0);
			
			itemScript = itemGo.GetComponent<ListItem>();
			// The cast depends on the numeric value of the equipment type matching an ItemType
			// value.
			itemScript.SetItemData(equipmentProduce, (ItemType)(equipmentProduce.type), SortType.ForProduce);
			itemScript.ShowItemSimpleInfo();
			itemScript.isSelected = false;
			itemScript.allowClick = false;
			// The icon's collider is switched off, so the icon cannot be clicked on its own.
			// Callers that want a clickable icon turn it back on.
			itemScript.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			if (itemAllowClick) {
				UIEventListener.Get(gameObject).onClick = OnItemClick;
			}
			
			resetPosition();
		}
		
		
		
		public void SetBackgroundVisible(Boolean visible)
		{
			this.background.SetActive(visible);
		}
		
		public void SetItemSeparatorVisible(Boolean value){
			itemSeparator.SetActive(value);
		}
		
		/// <summary>
		/// The material-select prefab is pushed first and then given the recipe in the same call,
		/// so it has its equipment before its own Start runs.
		/// </summary>
		public void OnItemClick(GameObject button)
		{
			if (isFirstLaunch) {
				return;
			}
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/EquipmentGenerateMaterialSelect"));
			prefab.name = "EquipmentGenerateMaterialSelect";
			SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.EquipmentGenerate_Confirm_Title);
			
			EquipmentGenerateMaterialSelect script = prefab.GetComponent<EquipmentGenerateMaterialSelect>();
			script.SetProduceEquipment(this.equipmentProduce);
		}
		
		/// <summary>
		/// Passing false hides the label. Passing true sets up CommonWordAnimation only the first
		/// time, reusing a component already on the object, and does not reactivate a label hidden
		/// by an earlier false.
		/// </summary>
		public void ShowNewAnmation(bool visble)
		{	
			if (!visble){
				txtNewFlag.gameObject.SetActive(false);
				return;
			}
			
			if (wordAnimation == null) {
				wordAnimation = this.gameObject.GetComponent<CommonWordAnimation>();
				if (wordAnimation == null) {
					wordAnimation = this.gameObject.AddComponent<CommonWordAnimation>();
				}
				wordAnimation.gapWidth = 13;
				wordAnimation.loopInterval = 2.5f;
				wordAnimation.setWordString_jump(txtNewFlag, false, 10f, 0.25f);
			}
		}
		
		/// <summary>
		/// Has an effect only when isSpecialEffect is true. It then moves the stat captions, values
		/// and category name to fixed centred positions. It also shows the special panel and sets
		/// its description to the first attached effect, or "---" when there is none.
		/// </summary>
		public void resetPosition()
		{
			if(isSpecialEffect) {
				this.gameObject.transform.FindChild("lblSTR").localPosition	= new Vector3(-123f, 9f, 0);
				this.gameObject.transform.FindChild("lblVIT").localPosition	= new Vector3(-23f, 9f, 0);
				this.gameObject.transform.FindChild("lblINT").localPosition	= new Vector3(75f, 9f, 0);
				this.gameObject.transform.FindChild("lblMen").localPosition	= new Vector3(175f, 9f, 0);
				
				this.txtSTR.transform.localPosition					= new Vector3(-30f, 9f, 0);
				this.txtSTR.pivot										= UIWidget.Pivot.Center;
				
				this.txtVIT.transform.localPosition					= new Vector3(65f, 9f, 0);
				this.txtVIT.pivot										= UIWidget.Pivot.Center;
				
				this.txtINT.transform.localPosition					= new Vector3(165f, 9f, 0);
				this.txtINT.pivot										= UIWidget.Pivot.Center;
				
				this.txtMen.transform.localPosition					= new Vector3(275f, 9f, 0);
				this.txtMen.pivot										= UIWidget.Pivot.Center;
				
				this.txtCategoryName.transform.localPosition		= new Vector3(-123.6f,-22f,0);
				
				this.txtSTROri.transform.localPosition				= new Vector3(-80f,9f,0);
				this.txtSTROri.alignment								= NGUIText.Alignment.Center;
				this.txtVITOri.transform.localPosition				= new Vector3(15f,9f,0);
				this.txtVITOri.alignment								= NGUIText.Alignment.Center;
				this.txtINTOri.transform.localPosition				= new Vector3(115f,9f,0);
				this.txtINTOri.alignment								= NGUIText.Alignment.Center;
				this.txtMenOri.transform.localPosition				= new Vector3(225f,9f,0);
				this.txtMenOri.alignment								= NGUIText.Alignment.Center;
				this.txtCategoryName.transform.localPosition		= new Vector3(-123.6f,-22f,0);
				this.txtCategoryName.fontSize							= 19;
				this.txtCategoryName.color							= new Color(1.0f, 0.0f, 0.3764706f);
				
				special.SetActive(isSpecialEffect);
				Transform depictTransform = special.transform.FindChild("effect/effectDepict");
				if (changeFlagPosition) {	
					this.gameObject.transform.FindChild("flag").localPosition	= new Vector3(-145f,10f,0);
					depictTransform.localPosition						= new Vector3(-193f,20,0);
				}
				if (null != depictTransform){
					if (equipmentProduce.attachedEffect != null)
						depictTransform.gameObject.GetComponent<UILabel>().text	= (equipmentProduce.attachedEffect)[0].description;
					else
						depictTransform.gameObject.GetComponent<UILabel>().text = "---";
				}
			}
		}
	}
	
}
