/*
 * Gives a button press feedback through its UIEventListener. On press it shrinks the object by 3%
 * and greys its sprites and labels. On release it restores the scale and colors. Label colors are
 * saved in colorList during the press traversal and handed back in the same order on release.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;

public class ButtonClickEffect : MonoBehaviour {
	
	public bool isCancel;
	
	[HideInInspector]
	public string clickedCommonSound = "SE_010001";
	
	[HideInInspector]
	public string clickedCancelSound = "SE_010003";
	
	private List<Color> colorList;
	
	// Use this for initialization
	void Start () {
		// Needs a UIEventListener on the same GameObject.
		gameObject.GetComponent<UIEventListener>().onPress += new UIEventListener.BoolDelegate(onPressHandler);
		gameObject.GetComponent<UIEventListener>().onClick += new UIEventListener.VoidDelegate(OnClickHandler);
	}
	
	private void onPressHandler(GameObject go, bool _isPress)
	{
		Vector3 tmp = go.transform.localScale;
		if (_isPress)
		{
			// Dividing by the same factor on release restores the size: 1 becomes 0.97, then 1
			// again.
			tmp.x *= 0.97f;
			tmp.y *= 0.97f;
			go.transform.localScale = tmp;
			// A new list is made on each press; release expects the same labels in the same order
			// as at press time.
			colorList = new List<Color>();
			changeLight(Color.gray,true);
		}
		else
		{
			tmp.x /= 0.97f;
			tmp.y /= 0.97f;
			go.transform.localScale = tmp;
			changeLight(Color.white,false);
		}
	}
	
	private void OnClickHandler(GameObject go)
	{
		if(isCancel)
			new CriAtomSourceCreator().CreateSE(clickedCancelSound);
		else
			new CriAtomSourceCreator().CreateSE("SE_010001");
	}
	
	private void changeLight(Color _color,bool flag)
	{
		if (gameObject.GetComponent<UISprite>() != null)
		{
			// The root sprite is tinted, but a label on the root itself is neither saved nor
			// greyed; only child labels are.
			gameObject.GetComponent<UISprite> ().color = _color;
		}
		ChildTraversal (gameObject.transform, _color,flag);
	}
	
	private void ChildTraversal(Transform parent, Color _color,bool flag)
	{
		for (int i = 0; i < parent.gameObject.transform.childCount; i++)
		{
			Transform child = parent.gameObject.transform.GetChild(i);
			var sprite = child.gameObject.GetComponent<UISprite>();
			if (sprite != null){
				sprite.color = _color;
			}
			var label = child.gameObject.GetComponent<UILabel>();
			if (label!=null){
				if(flag)
				{
					// Labels are saved depth-first in child order, and release takes them from the
					// front, so the first label saved is the first restored.
					colorList.Add(label.color);
					label.color = new Color(0.3f,0.3f,0.3f);
				}
				else
				{
					label.color = colorList[0];
					colorList.RemoveAt(0);
				}
			}
			
			if (child.gameObject.transform.childCount > 0)
				ChildTraversal(child, _color,flag);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	private void Destroy()
	{
		// Delegate removal matches by target and method, so a newly built delegate still removes
		// the handler added in Start.
		gameObject.GetComponent<UIEventListener>().onPress-=new UIEventListener.BoolDelegate(onPressHandler);
		gameObject.GetComponent<UIEventListener>().onClick-=new UIEventListener.VoidDelegate(OnClickHandler);
	}
}
