/*
 * Animates a turn-order icon with HOTween in two legs: a tween to a peak at 0.9 times the goal's x
 * and 200 above a y value, then a tween to the goal, after which an event reports completion.
 * InsertToCurve, InsertToCurveStronger and MoveToLine target another GameObject and raise
 * insertToComplete. The fly path needs SetDestination first; FlyToCurve then starts from the big
 * ball, shrinks the icon to nothing on arrival and raises flyToComplete. SetPosition places the
 * icon directly from a player's type and ID.
 */
using Holoville.HOTween;
using UnityEngine;

public class BattleOrderIcon : MonoBehaviour
{
	public delegate void InsertToComplete(GameObject go, GameObject target, BattlePlayer battlePlayer);
	public delegate void FlyToComplete(GameObject go, BattlePlayer battlePlayer);

	public event InsertToComplete insertToComplete;
	public event FlyToComplete flyToComplete;
	
	/// <summary>
	/// The first-leg peak's x is the goal x times this and JUMP_HEIGHT is added to y; the two SPEED
	/// values are passed to HOTween.To as durations in seconds.
	/// </summary>
	private const float ratio = 0.9f;
	private const int JUMP_HEIGHT = 200;
	private const float MOVE_CURVE_SPEED = 0.15f;
	private const float MOVE_LINE_SPEED = 0.25f;
	
	/// <summary>
	/// Written only by SetDestination and read by the fly path; it keeps its previous value,
	/// Vector3.zero if never set, when no case matches.
	/// </summary>
	private Vector3 destination;
	/// <summary>
	/// Each starting method kills the tween held here before assigning a new one.
	/// </summary>
	private Tweener tweener;
	
	/// <summary>
	/// Inserts to curve.
	/// </summary>
	/// <param name="target">Target.</param>
	public void InsertToCurve(GameObject target, BattlePlayer battlePlayer)
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		// Example: a target at (100, 50, 0) gives the peak (90, 250, 0), reached in 0.15 s, before
		// InsertToCompleteHandler moves on to (100, 50, 0).
		tweener = HOTween.To(gameObject.transform, MOVE_CURVE_SPEED,
		                     new TweenParms().
		                     Prop("localPosition", new Vector3 (target.transform.localPosition.x*ratio, target.transform.localPosition.y+JUMP_HEIGHT, target.transform.localPosition.z)).
		                     OnComplete(InsertToCompleteHandler, target, battlePlayer));

	}

	/// <summary>
	/// Inserts to curve stronger.
	/// </summary>
	/// <param name="target">Target.</param>
	public void InsertToCurveStronger(GameObject target, BattlePlayer battlePlayer)
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		// Unlike InsertToCurve, the peak is 200 above this icon's own y, not the target's.
		tweener = HOTween.To(gameObject.transform, MOVE_CURVE_SPEED, 
		                     new TweenParms().
		                     Prop("localPosition", new Vector3 (target.transform.localPosition.x*ratio, gameObject.transform.localPosition.y+JUMP_HEIGHT, target.transform.localPosition.z)).
		                     OnComplete(InsertToCompleteHandler, target, battlePlayer));
		
	}
	
	/// <summary>
	/// Moves to line.
	/// </summary>
	/// <param name="target">Target.</param>
	public void MoveToLine(GameObject target, BattlePlayer battlePlayer)
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		// A single straight 0.25 s tween with no peak, ending in the same insertToComplete event.
		tweener = HOTween.To(gameObject.transform, MOVE_LINE_SPEED, 
		                     new TweenParms().
		                     Prop("localPosition", target.transform.localPosition).
		                     OnComplete(OnInsertToCompleteHandler, gameObject, target, battlePlayer));
	}
	
	/// <summary>
	/// Inserts to complete handler.
	/// </summary>
	/// <param name="e">Tween event.</param>
	private void InsertToCompleteHandler(TweenEvent e)
	{
		// HOTween returns the OnComplete arguments as an object array in the order given, so index
		// 0 is the target and 1 the player.
		GameObject target = (e.parms as object[])[0] as GameObject;
		BattlePlayer battlePlayer = (e.parms as object[])[1] as BattlePlayer;
		
		HOTween.To(gameObject.transform, MOVE_CURVE_SPEED,
		           new TweenParms().
		           Prop("localPosition", target.transform.localPosition).
		           OnComplete(OnInsertToCompleteHandler, gameObject, target, battlePlayer));
	}
	
	/// <summary>
	/// Ons the insert to complete handler.
	/// </summary>
	/// <param name="e">Tween event.</param>
	private void OnInsertToCompleteHandler(TweenEvent e)
	{
		if (insertToComplete!=null)
		{
			// Reports the moved icon, the target and the player, in the order the insert paths
			// pass them to OnComplete.
			insertToComplete((e.parms as object[])[0] as GameObject, (e.parms as object[])[1] as GameObject, (e.parms as object[])[2] as BattlePlayer);
		}
	}
	
	/// <summary>
	/// Flies to curve.
	/// </summary>
	public void FlyToCurve(BattlePlayer battlePlayer, int _comboTime)
	{
		MyDebug.Log(gameObject);
		MyDebug.Log(GameObject.Find("battleOrderBigBall"));
		// Starts from the local position of the first active object named battleOrderBigBall; if
		// none exists, Find returns null and this line throws.
		gameObject.transform.localPosition = GameObject.Find("battleOrderBigBall").transform.localPosition;
		
		if (tweener != null)
		{
			tweener.Kill();
		}
		// A positive combo count gives a 0.15 s rise, zero or less a slower 0.45 s one; both grow
		// the scale to 0.75. Example: friend player 0 has destination (-110, 240, 0), so the peak
		// is (-99, 440, 0).
		if (_comboTime > 0)
		{
			tweener = HOTween.To(gameObject.transform, MOVE_CURVE_SPEED, 
			                     new TweenParms().
			                     Prop("localPosition", new Vector3(destination.x*ratio, destination.y + JUMP_HEIGHT, destination.z)).
			                     Prop("localScale", new Vector3(0.75f, 0.75f, 1)).
			                     OnComplete(FlyToCompleteHandler, destination, battlePlayer));
		}
		else 
		{
			tweener = HOTween.To(gameObject.transform, MOVE_CURVE_SPEED + 0.3f, 
			                     new TweenParms().
			                     Prop("localPosition", new Vector3(destination.x*ratio, destination.y + JUMP_HEIGHT, destination.z)).
			                     Prop("localScale", new Vector3(0.75f, 0.75f, 1)).
			                     OnComplete(FlyToCompleteHandler, destination, battlePlayer));
		}
	}
	
	/// <summary>
	/// Flies to complete handler.
	/// </summary>
	/// <param name="e">Tween event.</param>
	private void FlyToCompleteHandler(TweenEvent e)
	{
		// The destination was boxed when passed to OnComplete and is unboxed here.
		Vector3 target = (Vector3) (e.parms as object[])[0];
		BattlePlayer battlePlayer = (e.parms as object[])[1] as BattlePlayer;
		
		if (tweener != null)
		{
			tweener.Kill();
		}
		// Second leg: reaches the destination while x/y scale shrinks to 0, so the icon vanishes
		// on arrival.
		tweener = HOTween.To(gameObject.transform, MOVE_CURVE_SPEED, 
		                     new TweenParms().
		                     Prop("localPosition", target).
		                     Prop("localScale", new Vector3(0, 0, 1)).
		                     OnComplete(OnFlyToCompleteHandler, gameObject, battlePlayer));
	}
	
	/// <summary>
	/// Ons the fly to complete handler.
	/// </summary>
	/// <param name="e">Tween event.</param>
	private void OnFlyToCompleteHandler(TweenEvent e)
	{
		if (flyToComplete != null)
		{
			flyToComplete((e.parms as object[])[0] as GameObject, (e.parms as object[])[1] as BattlePlayer);
		}
	}
	
	/// <summary>
	/// Kills any tween still held in tweener.
	/// </summary>
	private void Destroy()
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
	}
	
	/// <summary>
	/// Sets the destination.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	public void SetDestination(BattlePlayer battlePlayer)
	{

		if (battlePlayer == null)
		{
			MyDebug.Log("null");
			return; 
		}
		// Friend IDs 0 to 5 and enemy IDs 0 to 3 have destinations; any other ID leaves
		// destination unchanged.
		if (battlePlayer.playerType == PlayerType.Friend)
		{
			
			switch (battlePlayer.playerID)
			{
			case 0:
				destination = new Vector3(-110, 240, 0);
				break;
			case 1:
				destination = new Vector3(-160, 360, 0);
				break;
			case 2:
				destination = new Vector3(-150, 160, 0);
				break;
			case 3:
				destination = new Vector3(-250, 360, 0);
				break;
			case 4:
				destination = new Vector3(-250, 160, 0);
				break;
			case 5:
				destination = new Vector3(-215, 240, 0);
				break;
			}
		}
		else 
		{
			switch (battlePlayer.playerID)
			{
			case 0:
				destination = new Vector3(110, 360, 0);
				break;
			case 1:
				destination = new Vector3(100, 160, 0);
				break;
			case 2:
				destination = new Vector3(220, 290, 0);
				break;
			case 3:
				destination = new Vector3(220, 120, 0);
				break;
			}
		}
	}
	
	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	public void SetPosition(BattlePlayer battlePlayer)
	{
		// No null check here, unlike SetDestination. Enemy positions equal the enemy destinations,
		// while friends use a separate layout; unmatched IDs leave the position as it was.
		if (battlePlayer.playerType == PlayerType.Friend)
		{
			switch (battlePlayer.playerID)
			{
			case 0:
				gameObject.transform.localPosition = new Vector3(150f, -235, 0);
				break;
			case 1:
				gameObject.transform.localPosition = new Vector3(150f, -105, 0);
				break;
			case 2:
				gameObject.transform.localPosition = new Vector3(150f, -365, 0);
				break;
			case 3:
				gameObject.transform.localPosition = new Vector3(-150, -105, 0);
				break;
			case 4:
				gameObject.transform.localPosition = new Vector3(-150, -365, 0);
				break;
			case 5:
				gameObject.transform.localPosition = new Vector3(-150, -235, 0);
				break;
			}
		}
		else 
		{
			switch (battlePlayer.playerID)
			{
			case 0:
				gameObject.transform.localPosition = new Vector3(110, 360, 0);
				break;
			case 1:
				gameObject.transform.localPosition = new Vector3(100, 160, 0);
				break;
			case 2:
				gameObject.transform.localPosition = new Vector3(220, 290, 0);
				break;
			case 3:
				gameObject.transform.localPosition = new Vector3(220, 120, 0);
				break;
			}
		}
	}
}
