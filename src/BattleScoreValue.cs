/*
 * Shows a floating number at a battle player and then destroys the number and this component.
 * ShowScoreValue stores the value, parent and position in fields that the later tween callbacks
 * read. Values below 1000 bounce down from above the parent. Larger values fly in shrinking, then
 * spawn a growing, fading copy while the original bounces. A bounced label waits before it is
 * destroyed.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Game.Scene.Common;
using Game.Scene.Battle;

public class BattleScoreValue : MonoBehaviour {

	const int CENTER = 60;
	const int RATIO = 1000;

	GameObject score;
	GameObject score_clone;

	GameObject parent;
	int battleScoreValue;

	float positionX;
	float positionY;

	public void ShowScoreValue(int scoreValue ,GameObject p, Color _color) {

		// Zero and negative values show nothing, and this component is not destroyed.
		if (scoreValue <= 0) {
			return;
		}

		// A friend shown in white plays a voice clip, using one suffix below RATIO and another at
		// RATIO or above.
		if(p.GetComponent<BattlePlayer>().playerType == PlayerType.Friend && _color == Color.white) {
			BattleVoiceAsset bvoice = p.GetComponent<BattleVoiceAsset>();
			if (0 < scoreValue && scoreValue < RATIO)
			{
				if (bvoice != null && !String.IsNullOrEmpty(bvoice.characterVoiceResourceName))
				{
					bvoice.Play(bvoice.characterVoiceResourceName.ToLower() + "_bat_0006", "VO_"+bvoice.characterVoiceResourceName + "_bat");
				}
			}
			else if (scoreValue >= RATIO)
			{
				if (bvoice != null && !String.IsNullOrEmpty(bvoice.characterVoiceResourceName))
				{
					bvoice.Play(bvoice.characterVoiceResourceName.ToLower() + "_bat_0007", "VO_"+bvoice.characterVoiceResourceName + "_bat");
				}
			}
		}

		battleScoreValue = scoreValue;
		parent = p;

		score = CreateBattleScoreValue(scoreValue, _color);

		// Shifts the label left 20 units per extra digit, so 345 has three digits and width is
		// -40.
		int width = -20 * (scoreValue.ToString().Length - 1);
		positionX = parent.transform.localPosition.x + width;
		positionY = parent.transform.localPosition.y + CENTER;

		if (scoreValue < RATIO) {
			score.transform.localPosition = new Vector3(positionX, positionY, 0);
			Drop (score);

		} else {
			// Large values start 400 units to the left at scale 12 and tween over 0.2 seconds to
			// scale 2 at the target position.
			score.transform.localPosition = new Vector3(parent.transform.localPosition.x - 400, positionY, 0);
			score.transform.localScale = new Vector3(12f, 12f, 1);
			HOTween.To(score.transform, 0.2f,
			           new TweenParms().
			           Prop("localScale", new Vector3(2f,2f,1))
			           .Prop("localPosition", new Vector3(positionX, positionY, 0))
			           .OnComplete(DropBattleScoreValue, score, _color));
		}
	}

	private GameObject CreateBattleScoreValue(int scoreValue, Color _color) {

		GameObject b = global::Game.Scene.Common.InstantiateUtil.InstantiateObject("battleScoreValue", "prefab/BattleScoreValue", new Vector3(positionX, positionY ,0), new Vector3(1.5f, 1.5f, 1), GameObject.Find("Battle").transform, true);

		GameObject shadow = b.transform.FindChild("shadow").gameObject;

		UILabel label = b.GetComponent<UILabel>();
		UILabel shadowlabel = shadow.GetComponent<UILabel>();
		UILabel l = b.transform.FindChild("ScoreValue").GetComponent<UILabel>();
		UILabel sl = l.transform.FindChild("shadow").GetComponent<UILabel>();
		string str;
		string str2;

		// The first digit goes to the outer label and its shadow, and the rest to the ScoreValue
		// label and its shadow, so 345 splits into 3 and 45. Only the two front labels receive the
		// color.
		str = "" + battleScoreValue.ToString()[0];
		str2 = battleScoreValue.ToString().Substring(1);
		label.text = shadowlabel.text = str;
		l.text = sl.text = str2;

		label.color = l.color = _color;

		return b;
	}

	private void DropBattleScoreValue(Holoville.HOTween.TweenEvent e){
		var go = (e.parms[0] as GameObject);
		var _color = (Color)e.parms[1];
		// The clone is built from the stored battleScoreValue, and its own 0.25 second tween
		// destroys it.
		score_clone = CreateBattleScoreValue(battleScoreValue, _color);
		score_clone.transform.localPosition = new Vector3(positionX, positionY, 0);

		HOTween.To(score_clone.transform, 0.25f, new TweenParms()
		           .Prop("localScale", new Vector3(8f, 8f, 1))
		           .Prop("localPosition", new Vector3(parent.transform.localPosition.x - 260, positionY, 0))
		           .OnComplete(DestroyBattleScoreValue ,score_clone));
		HOTween.To(score_clone.GetComponent<UILabel>(), 0.25f, new TweenParms().Prop("alpha", 0));

		Drop (go);
	}

	/// <summary>
	/// Bounces the label down to the parent's height over 0.5 seconds while keeping the shifted x
	/// position.
	/// </summary>
	private void Drop(GameObject go) {

		HOTween.To(go.transform, 0.5f,
		           new TweenParms().
		           Prop("localPosition", new Vector3(positionX, parent.transform.localPosition.y, 0))
		           .Ease(EaseType.EaseOutBounce)
		           .OnComplete(DelayBattleScoreValue, go));
	}

	private void DelayBattleScoreValue(Holoville.HOTween.TweenEvent e){
		var gameObject = (e.parms[0] as GameObject);
		// Tweening to the current position only makes a wait of a 1 second delay plus 0.5 seconds
		// before destruction.
		HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(gameObject.transform.localPosition.x , gameObject.transform.localPosition.y, 0))
		           .Delay(1)
		           .OnComplete(DestroyBattleScoreValue, gameObject));
	}

	private void DestroyBattleScoreValue(Holoville.HOTween.TweenEvent e) {
		// Also destroys this component, so each instance serves a single display.
		UnityEngine.Object.Destroy(e.parms[0] as GameObject);
		UnityEngine.Object.Destroy (this);
	}
}
