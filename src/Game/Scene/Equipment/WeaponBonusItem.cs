/*
 * Shows one weapon bonus row. SetItemData fills the description and grade sprite, or marks the row
 * empty, and InitLabelForAnimation then sets the label's starting look from the isNull flag it
 * left.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;

namespace Game.Scene.Equipment{
	public class WeaponBonusItem : MonoBehaviour {
	    public UILabel bonusDescription;
        public GameObject grade;
        [HideInInspector]public bool isNull;
		
		public void SetItemData(object bonus){
			if(bonus != null){
				isNull = false;
			    PlayerWeaponBonus playerWeaponBonus = bonus as PlayerWeaponBonus;	    
                // Called before weapon_grade_image is read, so anything it sets on the bonus is in
                // place for the sprite.
                playerWeaponBonus.SetWeaponBonusGradeImage();
	            (bonusDescription.GetComponent<UILabel>()).text = playerWeaponBonus.description;
	            grade.GetComponent<UISprite>().spriteName = playerWeaponBonus.weapon_grade_image;			
			}else{
				isNull = true;
				(bonusDescription.GetComponent<UILabel>()).text = "---";
				grade.GetComponent<UISprite>().enabled = false;
			}
        }	
	    
	    public void InitLabelForAnimation()
	    {
		// Empty rows are only made transparent; filled rows also start at five times size on x and
		// y.
		if(isNull){
			bonusDescription.alpha = 0;	    
			return;
		}
	        bonusDescription.transform.localScale = new Vector3(5 , 5 , 0);
	        bonusDescription.alpha = 0;
	    }
    }
}
