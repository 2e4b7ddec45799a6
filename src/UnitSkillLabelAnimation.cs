/*
 * Plays a skill-name banner: the background opens vertically, the label slides in fast, drifts
 * slowly, then slides out, the background closes and the object destroys itself. Each step starts
 * the next from its OnComplete callback. The tweener field holds the current label tween so a
 * public MoveOut call can cut it short, and hasMoveOut keeps the exit from starting twice.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class UnitSkillLabelAnimation : MonoBehaviour {
	public GameObject bg;
	public UILabel uiLabel;

	bool hasMoveOut;
	Tweener tweener;

	void Start () {
		// The label starts offscreen to the right at x 330 with the background flat (y scale 0).
		uiLabel.transform.localPosition = new Vector3(330,-2,0);
		bg.transform.localScale = new Vector3(1,0,1);
		HOTween.To(bg.transform,0.25f,
			new TweenParms()
		    .Prop("localScale", new Vector3(1f, 1.1f, 1f))
			.OnComplete(Move));
	}
	
	void Move()
	{
		tweener = HOTween.To(uiLabel.gameObject.transform,0.25f,
		                                    new TweenParms()
		                                    .Prop("localPosition", new Vector3(18,-2,0))
		                                    .OnComplete(MoveSlowly));	
	}
	
	void MoveSlowly()
	{
		tweener = HOTween.To(uiLabel.gameObject.transform,5,
		                                    new TweenParms()
		                                    .Prop("localPosition", new Vector3(-2,-2,0))
		                                    .OnComplete(MoveOut));
	}
	
	public void MoveOut()
	{
		if(tweener != null)
		{
			// Killing the running tween stops its OnComplete from firing MoveOut a second time.
			tweener.Kill();
		}
		
		
		if(!hasMoveOut)
		{
			HOTween.To(uiLabel.gameObject.transform,0.25f,
			                                    new TweenParms()
			                                    .Prop("localPosition", new Vector3(-330,-2,0))
			                                    .OnComplete(Close));
			hasMoveOut = true;
		}

	}
	
	void Close()
	{
		HOTween.To(bg.transform,0.25f,
			new TweenParms()
			.Prop("localScale", new Vector3(1f, 0f, 1f))
			.OnComplete(DestroyGo));
	}
	
	void DestroyGo()
	{
		Destroy(gameObject);
	}
}
