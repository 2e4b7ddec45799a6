/*
 * Fills one row of the crusade result list and animates its hunt count going from the before value
 * to the after value. The panel calls setData to fill the labels and spawn the icon child, then
 * calls changeText once the row has slid in. changeText, changeBigOver, showClearIconAndChangeBig
 * and ClearChangeBigOver form a tween chain that enlarges the number, swaps in the new count,
 * marks the row cleared and shrinks it back. The isSkip flag passed to changeText makes every step
 * apply at once.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.BusinessEntities;

public class CrusadeResultItemScript : MonoBehaviour
{
	public UILabel nameText;
	public UILabel numTxt_1;
	public UILabel numTxt_2;
	public UILabel ptText;
	public UILabel charTxt;
	public UILabel hunterNum;
	public GameObject clearIcon;

	private HunterQuestHuntInfo data;
	private GameObject imageIcon;

	//是否是一键完成
	private bool isSkip;

	// Use this for initialization
	void Start ()
	{
		clearIcon.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void setData (HunterQuestHuntInfo _data)
	{
		// Clearing first means a null data still wipes the text left from a previous fill.
		cleanText();
		
		data = _data;
		if (data != null) {
			nameText.text = _data.name;
			ptText.text = (_data.hunt_unit_point) + " pt";
			hunterNum.text = "x" + _data.hunt_num;
			
			// A positive requirement shows a before/required ratio, coloured as unreached or
			// reached; otherwise all three ratio labels are hidden.
			if(data.required_hunt_num > 0){
				charTxt.text = "/";
				if(data.before_hunt_num < data.required_hunt_num){
					numTxt_1.color = new Color (1f, 0f, 0.3764706f);
					numTxt_2.color = Color.white;
					charTxt.color = Color.white;
				}else{
					numTxt_1.color = new Color (0f, 1f, 0.9882353f);
					numTxt_2.color = new Color (0f, 1f, 0.9882353f);
					charTxt.color = new Color (0f, 1f, 0.9882353f);
					clearIcon.SetActive(true);
				}
				
				numTxt_1.text = data.before_hunt_num + "";
				numTxt_2.text = data.required_hunt_num + "";
			}else{
				clearIcon.SetActive(false);
				
				numTxt_1.enabled = false;
				numTxt_2.enabled = false;
				charTxt.enabled = false;
				
			}
			
			
			
			// Each call instantiates a fresh icon prefab as a child, scaled to 0.9 and placed 200
			// units left of the row.
			imageIcon = (GameObject)GameObject.Instantiate(Resources.Load("prefab/CrusadeIconItem"));
			imageIcon.name = "CrusadeIcon_clone";
			imageIcon.transform.parent = gameObject.transform;
			imageIcon.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			imageIcon.transform.localPosition = new Vector3(-200f,0,0);
			CrusadeIconItemScript crusade_scr = imageIcon.GetComponent<CrusadeIconItemScript>();
			crusade_scr.setData(_data);
		}
		
	}
	public void changeText(bool _isSkip){
		isSkip = _isSkip;
		if(data.required_hunt_num > 0){
			// Only a rising count animates; if the count did not rise, the row is only recoloured
			// when the after count already meets the requirement.
			if(data.before_hunt_num < data.after_hunt_num){
				if(isSkip){
					changeBigOver(null);
				}else{
					HOTween.To(numTxt_1.gameObject.transform, 0.5f, new TweenParms()
						.Prop("localScale", new Vector3(3f, 3f, 1f) )
						.OnComplete(changeBigOver));
				}
			}else{
				if(data.after_hunt_num >= data.required_hunt_num){
					numTxt_1.color = new Color (0f, 1f, 0.9882353f);
					numTxt_2.color = new Color (0f, 1f, 0.9882353f);
					charTxt.color = new Color (0f, 1f, 0.9882353f);
					clearIcon.SetActive(true);
				}
			}
		}else{
			
		}
		
	}
	
	void changeBigOver (TweenEvent e)
	{
		numTxt_1.text = data.after_hunt_num + "";
		if(data.after_hunt_num >= data.required_hunt_num){
			numTxt_1.color = new Color (0f, 1f, 0.9882353f);
			numTxt_2.color = new Color (0f, 1f, 0.9882353f);
			charTxt.color = new Color (0f, 1f, 0.9882353f);
			if(isSkip){
				showClearIconAndChangeBig();
			}else{
				// Without skip the clear icon appears one second later, after the 0.5-second
				// shrink tween below has ended.
				Invoke("showClearIconAndChangeBig",1f);
			}
		}
		if(isSkip){
			numTxt_1.gameObject.transform.localScale = Vector3.one;
		}else{
			HOTween.To(numTxt_1.gameObject.transform, 0.5f, new TweenParms()
				.Prop("localScale", Vector3.one));
		}
	}
	
	void showClearIconAndChangeBig(){
		clearIcon.SetActive(true);
		if(!isSkip){
			HOTween.To(clearIcon.gameObject.transform, 0.5f, new TweenParms()
				.Prop("localScale", new Vector3(2f, 2f, 1f) )
				.OnComplete(ClearChangeBigOver));
		}
	}
	
	void ClearChangeBigOver ()
	{
		HOTween.To(clearIcon.gameObject.transform, 0.5f, new TweenParms()
			.Prop("localScale", Vector3.one));
	}
	
	public void playEffect(){
		
	}
	
	public void cleanText(){
	
		clearIcon.SetActive(false);
		nameText.text = string.Empty;
		numTxt_1.text = string.Empty;
		numTxt_2.text = string.Empty;
		ptText.text = string.Empty;
		charTxt.text = string.Empty;
		hunterNum.text = string.Empty;
	}
}
