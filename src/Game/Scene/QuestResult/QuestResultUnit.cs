/*
 * Fills a unit result panel from fixed private fields rather than from outside data. On Start it
 * sets the unit sprite, writes the five stat strings into their labels and sets the weapon
 * category sprite. It also builds one star sprite per rarity point as a new child of this object.
 * Each Inspector reference is null-checked first, so an unassigned slot is skipped rather than
 * failing. ClickedNextButton closes the current popup through the scene controller.
 */
using UnityEngine;

using Game.Scene.Common;

namespace Game.Scene.QuestResult
{
	public class QuestResultUnit : MonoBehaviour
	{
		public UILabel hpValue;
		public UILabel strValue;
		public UILabel intValue;
        public UILabel vitValue;
        public UILabel menValue;
		
		public GameObject weaponCategoryImg;

        public GameObject unitImg;
		
        private string unitImgName = "boy";
		private string hp="2999";
		private string str="2999";
		private string Int="2999";
        private string vit="2999";
        private string men="2999";
        private int rarity = 3;
		private string weaponCategoryImgName = "icon_weapon_category";
		
		void Start ()
		{
			if(unitImg != null)
			{
				UISprite tempGeometry = unitImg.GetComponent<UISprite> () as UISprite;
				tempGeometry.spriteName = unitImgName;
			}
			
			if(hpValue != null)
			{
				UILabel unitHp = hpValue.GetComponent <UILabel> ()as UILabel;
				unitHp.text = hp;
			}
			
			if(strValue != null)
			{
				UILabel unitStr = strValue.GetComponent <UILabel> ()as UILabel;
				unitStr.text = str;
			}
			
			if(intValue != null)
			{
				UILabel unitInt = intValue.GetComponent <UILabel> ()as UILabel;
				unitInt.text = Int;
			}
			
			if(vitValue != null)
			{
				UILabel unitInt = vitValue.GetComponent <UILabel> ()as UILabel;
				unitInt.text = vit;
			}
			
			if(menValue != null)
			{
				UILabel unitInt = menValue.GetComponent <UILabel> ()as UILabel;
				unitInt.text = men;
			}
			
            // The atlas is loaded once and shared by every star created in the loop below.
            UIAtlas spriteAtals = Resources.Load("images/UIImage_New", typeof(UIAtlas)) as UIAtlas;
			for(int i=0; i<rarity;i++)
			{
				GameObject star = new GameObject();
				UISprite starSprite = star.AddComponent<UISprite>();
				star.name="star";
				starSprite.atlas = spriteAtals;
				starSprite.spriteName = "Rarity";
				star.transform.parent = this.gameObject.transform;
                // Stars sit in one row, 40 units apart, starting at x = -280. With rarity 3 they
                // land at -280, -240 and -200, all at y = -70.
                star.transform.localPosition = new Vector3(-280 + 40 * i, -70, 0);
				starSprite.MakePixelPerfect();
			}
			
			if(weaponCategoryImg != null)
			{
				UISprite tempWeaponCategoryImg = weaponCategoryImg.GetComponent<UISprite> () as UISprite;
				tempWeaponCategoryImg.spriteName = weaponCategoryImgName;
			}
		}
		
		public void ClickedNextButton()
		{
			SceneController.GetInstance().ClosePopup(false);
		}
	}
}
