/*
 * Fills one tutorial element panel from a JSON record. setData only stores the record, and Start
 * copies its icon, name, desc and largeImg fields into the widgets, so setData must run before
 * Start.
 */
namespace Game.Scene.Tutorial{
using UnityEngine;

public class TutorialListItemWeapon : MonoBehaviour {

	public UISprite smallIcon;

	public UILabel elementName;

	public UILabel elementDescrption;

	private LitJson.JsonData elementData;

	public void setData(LitJson.JsonData data){
		elementData = data;
	}

	void Start () {
		// The three widget fields are always replaced here by child lookups under
		// "middleElemental", so values set in the Inspector are overwritten.
		smallIcon = this.transform.FindChild ("middleElemental/smallIcon").GetComponent<UISprite>();
		elementName = this.transform.FindChild ("middleElemental/Name").GetComponent<UILabel>();
		elementDescrption = this.transform.FindChild ("middleElemental/desc").GetComponent<UILabel>();
		smallIcon.spriteName = elementData["icon"].ToString ();
		elementName.text = elementData["name"].ToString ();
		elementDescrption.text = elementData["desc"].ToString ();
		this.gameObject.GetComponent<UISprite> ().spriteName = elementData["largeImg"].ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
}
