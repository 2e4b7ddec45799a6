/*
 * Moves, rescales, fades and spins order balls with HOTween tweens. When
 * BattleDataManager.isQuickBattle is set, moves and rescales apply their end values at once
 * instead. Each ball keeps its own position and alpha tweeners, so a new move or fade kills the
 * one still running before starting another. The end of a move or fade is reported through
 * sendBattleOrderBallAnimationComplete, which passes this animator rather than the ball.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Game.Scene.Common;

public class BattleOrderBallAnimation:MonoBehaviour {
	/// <summary>
	/// Duration in seconds for MoveTo, MoveToForCombo and FadeTo; ShowIn and RotateForever use
	/// their own durations.
	/// </summary>
	private static readonly float MOVE_SPEED = 0.125f;
	
	public delegate void VoidDelegate(BattleOrderBallAnimation battleOrderBallAnimation);
	
	public event VoidDelegate sendBattleOrderBallAnimationComplete;
	
	public void MoveTo(BattleOrderBall battleOrderBall) {
		if (battleOrderBall == null) {
			return;
		}
		// Killing the old tween keeps two tweens from driving localPosition at once when a ball is
		// sent somewhere new mid-move.
		if (battleOrderBall.positionTweener != null) {
			battleOrderBall.positionTweener.Kill();
		}
		// Balls in either Full state die and skip rescaling, but they still move to moveToPosition
		// and report completion below.
		if (battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead 
			|| battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop) {
			battleOrderBall.Dead();
		} else if (battleOrderBall.battleOrderBallSize == BattleOrderBallSize.Big) {
			if (BattleDataManager.isQuickBattle) {
				battleOrderBall.transform.localScale = new Vector3(1.45f, 1.45f, Constant.FLOAT_ONE);
			} else {
				HOTween.To(battleOrderBall.transform, MOVE_SPEED, new TweenParms().Prop("localScale", new Vector3(1.45f, 1.45f, Constant.FLOAT_ONE)));
			}
		} else if (battleOrderBall.battleOrderBallSize == BattleOrderBallSize.Small) {
			if (BattleDataManager.isQuickBattle) {
				battleOrderBall.transform.localScale = new Vector3(1f, 1f, Constant.FLOAT_ONE);
			} else {
				HOTween.To(battleOrderBall.transform, MOVE_SPEED, new TweenParms().Prop("localScale", new Vector3(Constant.FLOAT_ONE, Constant.FLOAT_ONE, Constant.FLOAT_ONE)));
			}
		} else if (battleOrderBall.transform.localScale.x != Constant.FLOAT_ONE && battleOrderBall.battleOrderBallSize == BattleOrderBallSize.Normal) {	
			if (BattleDataManager.isQuickBattle) {
				battleOrderBall.transform.localScale = new Vector3(1, 1, Constant.FLOAT_ONE);
			} else {
				HOTween.To(battleOrderBall.transform, MOVE_SPEED, new TweenParms().Prop("localScale", new Vector3(Constant.FLOAT_ONE, Constant.FLOAT_ONE, Constant.FLOAT_ONE)));	
			}
		}
		
		// In quick battle the listener runs before MoveTo returns, because completion is raised
		// synchronously.
		if (BattleDataManager.isQuickBattle) {
			battleOrderBall.transform.localPosition = battleOrderBall.moveToPosition;
			SendCompleteEvent();
		} else {
			battleOrderBall.positionTweener = HOTween.To(battleOrderBall.transform, MOVE_SPEED, new TweenParms().Prop("localPosition", battleOrderBall.moveToPosition)
				.OnComplete(this.SendCompleteEvent));
		}
	}
	
	public void MoveToForCombo(BattleOrderBall battleOrderBall) {
		if (battleOrderBall.positionTweener != null) {
			battleOrderBall.positionTweener.Kill();
		}
		
		if (BattleDataManager.isQuickBattle) {
			battleOrderBall.transform.localPosition = battleOrderBall.moveToPosition;
			SendCompleteEvent();
		} else {
			battleOrderBall.positionTweener = HOTween.To(battleOrderBall.transform, MOVE_SPEED, new TweenParms().Prop("localPosition", battleOrderBall.moveToPosition)
				.OnComplete(this.SendCompleteEvent));
		}
		
	}
	
	/// <summary>
	/// Has no quick-battle branch, so the fade always tweens, and completion arrives when the tween
	/// ends.
	/// </summary>
	public void FadeTo(BattleOrderBall battleOrderBall) {
		if (battleOrderBall.alphaTweener != null) {
			battleOrderBall.alphaTweener.Kill();
		}
		battleOrderBall.alphaTweener = HOTween.To(battleOrderBall.GetComponent<UISprite>(), MOVE_SPEED, new TweenParms().Prop("alpha", battleOrderBall.fadeToAlpha).OnComplete(this.SendCompleteEvent));
	}
	
	/// <summary>
	/// The ball starts at 1.5 scale, and delay staggers balls: with delay 3, scale and alpha start
	/// after 3 × BALL_DELAY_TIME, and the spin starts after half that. The spin of -2880 degrees is
	/// eight full turns.
	/// </summary>
	public void ShowIn(BattleOrderBall battleOrderBall, int delay, bool isRotateForever) {
		battleOrderBall.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		
		if (isRotateForever) {
			RotateForever(battleOrderBall);
			HOTween.To(battleOrderBall.transform, .5f, new TweenParms().Prop("localScale", new Vector3(0.66f, 0.66f, 1f)).Delay(BattleConstant.BALL_DELAY_TIME * delay));
		} else {
			HOTween.To(battleOrderBall.transform, .5f, new TweenParms().Prop("localRotation", new Vector3(0f, 0f, -2880f)).Delay(BattleConstant.BALL_DELAY_TIME / 2 * delay)); 
			HOTween.To(battleOrderBall.transform, .5f, new TweenParms().Prop("localScale", Vector3.one).Delay(BattleConstant.BALL_DELAY_TIME * delay));
		}
		
		// When the alpha fade ends, ShowNumber receives the ball as the tween parameter.
		HOTween.To(battleOrderBall.GetComponent<UISprite>(), .5f, new TweenParms().Prop("alpha", 1).Delay(BattleConstant.BALL_DELAY_TIME * delay).OnComplete(ShowNumber, battleOrderBall));
		
		// The arrow is found by name in the scene on every call, and its fade waits
		// Constant.INT_ONE seconds whatever the ball's delay.
		GameObject battleOrderBallArrow = GameObject.Find("battleOrderBallArrow");
		HOTween.To(battleOrderBallArrow.GetComponent<UISprite>(), .5f, new TweenParms().Prop("alpha", 1).Delay(Constant.INT_ONE));
	}
	
	private void ShowNumber(TweenEvent e) { 
		BattleOrderBall battleOrderBall = (e.parms[Constant.INT_ZERO] as BattleOrderBall);
		if (battleOrderBall.indexLabel != null) {
			battleOrderBall.indexLabel.enabled = true;
		}
	}
	
	/// <summary>
	/// The handler restarts this 150-second linear spin each time it completes, so the rotation
	/// never stops. The tween is not stored on the ball.
	/// </summary>
	public void RotateForever(BattleOrderBall battleOrderBall) {
		HOTween.To(battleOrderBall.transform, 150f, new TweenParms().Prop("localRotation", new Vector3(0f, 0f, -2880f)).Ease(EaseType.Linear).OnComplete(RotateForeverHandler, battleOrderBall)); 
	}
	
	private void RotateForeverHandler(TweenEvent e) {
		RotateForever(e.parms[Constant.INT_ZERO] as BattleOrderBall);
	}
	
	/// <summary>
	/// Does nothing when no listener is subscribed.
	/// </summary>
	private void SendCompleteEvent() {
		if (this.sendBattleOrderBallAnimationComplete != null) {
			this.sendBattleOrderBallAnimationComplete(this);
		}
	}
}
