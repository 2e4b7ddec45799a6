/*
 * Drives a health bar drawn as two movie clips. blood1 jumps straight to the new health frame.
 * blood2 is tinted red, starts at the old frame and tweens to the new one after a half-second
 * delay, then hides, so the lost health shows as a trailing band.
 */
using UnityEngine;

public class BattleBloodBar : MonoBehaviour {
	
	private const int totalOfFrame = 50;

	private pumpkin.display.MovieClip bloodBar;

	private pumpkin.display.MovieClip blood1;
	private pumpkin.display.MovieClip blood2;

	private int toFlame;

	public pumpkin.display.MovieClip BloodBar{
		get{ return bloodBar; }
		set{
			bloodBar = value;
			blood1 = bloodBar.getChildByName("blood1") as pumpkin.display.MovieClip;
			blood2 = bloodBar.getChildByName("blood2") as pumpkin.display.MovieClip;
			HideBlood();
		}
	}

	public void SetBloodValue(float value){
		blood2.gotoAndStop(blood1.currentFrame);
		ShowBlood();
		if(value <= 0){
			blood1.gotoAndStop(totalOfFrame);
		}else{
			// Frames run against health: value 0.4 gives val 20 and frame 31, value 1 gives frame
			// 1, and zero or less gives the last frame, 50.
			int val = (int)(totalOfFrame * value);
			blood1.gotoAndStop(totalOfFrame - val + 1);
		}
		Holoville.HOTween.HOTween.To(blood2,0.5f,new Holoville.HOTween.TweenParms().Prop("currentFrame",blood1.currentFrame, false).Delay(0.5f).OnComplete(HideBlood));
	}

	void HideBlood(){
		blood2.visible = false;
	}

	public void DestroyBloodBar(){
		GameObject.Destroy(this.gameObject);
	}

	void ShowBlood(){
		blood2.setColorTransformChildren(new Color(1f,0f,0f,1f));
		blood2.visible = true;
	}
}
