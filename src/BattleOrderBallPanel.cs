/*
 * Builds and drives the turn-order display. Init creates a small ball, a big ball and an arrow,
 * appends the caller's balls, fades them in by list index and parks a hidden gunsight under the
 * big ball. SetTarget moves that gunsight onto a player's ball. CreateBattleOrderRotate starts an
 * icon flight: on arrival the icon is destroyed, a flash clip plays on the player half a second
 * later, and when that clip is removed sendCreateAndShowComplete is raised. A separate last-turn
 * ball can be built once and destroyed on demand.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Common;
using UnityEngine;

public class BattleOrderBallPanel : MonoBehaviour
{
	public delegate void VoidDelegate(BattleOrderBallPanel battleOrderBallPanel, BattlePlayer battlePlayer);
	/// <summary>
	/// Raised by BattleFlashIconCompleteHandler, the last step of the chain begun by
	/// CreateBattleOrderRotate, with this panel and the player whose flash finished; skipped while
	/// BattleDataManager.hasQuit is true.
	/// </summary>
	public event VoidDelegate sendCreateAndShowComplete;

	/// <summary>
	/// Set only by CreateLastTurnBattleOrderBall, which builds it only while this is null.
	/// </summary>
	public GameObject lastTurnBattleOrderBallGameObject;
	private GameObject lastTurnBattleOrderIconGameObject;

	private GameObject battleOrderSmallBallGameObject;
	private GameObject battleOrderBigBallGameObject;
	/// <summary>
	/// Position in this list is the index passed to ShowIn: after Init the small ball is 0, the big
	/// ball 1, and the caller's objects follow from 2.
	/// </summary>
	private List<GameObject> battleOrderBallGameObjectList;
	private GameObject battleGunsightGameObject;
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(List<GameObject> list)
	{
		// A fresh list on each Init, so objects from an earlier Init are not shown again.
		battleOrderBallGameObjectList = new List<GameObject>();
		CreateBattleOrderSmallBall();
		CreateBattleOrderBigBall();
		CreateBattleOrderBallArrow();
		battleOrderBallGameObjectList.AddRange(list);
		ShowInBattleOrderBallGameObject();
		// Must come after CreateBattleOrderBigBall, because the gunsight is parented to the big
		// ball's transform.
		CreateTarget(); 
	}

	/// <summary>
	/// Creates the target.
	/// </summary>
	private void CreateTarget()
	{
		if (battleGunsightGameObject == null)
		{
			// Built only when missing; it starts at the big ball's origin, fully transparent,
			// until SetTarget moves and shows it.
			battleGunsightGameObject = 
				InstantiateUtil.InstantiateObject("gunsight", "prefab/gunsight", 
				                                  Vector3.zero, new Vector3(0.002f, 0.002f, 1), 
				                                  battleOrderBigBallGameObject.transform, false);
			battleGunsightGameObject.layer = 5;
			battleGunsightGameObject.GetComponent<UISprite>().alpha = 0;
		}
	}
	
	/// <summary>
	/// Shows the in battle order ball game object.
	/// </summary>
	private void ShowInBattleOrderBallGameObject()
	{
		CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
		criAtomSourceCreator.CreateSE("SE_011012");		
		
		// Only entries whose GameObject name is exactly battleOrderBigBall get true; every other
		// entry, the small ball included, gets false, and each gets its list index.
		for (int i = 0; i < battleOrderBallGameObjectList.Count; i++)
		{
			BattleOrderBall battleOrderBall = battleOrderBallGameObjectList[i].GetComponent<BattleOrderBall>();
			
			if (battleOrderBallGameObjectList[i].name == "battleOrderBigBall")
			{
				battleOrderBall.ShowIn(i, true);
			}
			else
			{
				battleOrderBall.ShowIn(i, false);
			}
		}
		battleOrderBigBallGameObject.GetComponent<BattleOrderBall>().RotateForever();
	}
	
	/// <summary>
	/// Creates the battle order ball.
	/// </summary>
	private GameObject CreateBattleOrderBall(BattleOrderBallSize battleOrderBallSize)
	{
		// Each ball is initialised and made transparent, so nothing shows until ShowIn runs on it.
		GameObject battleOrderBallGameObject = new BattleOrderBallGameObjectFactory().Create(battleOrderBallSize, transform);
		battleOrderBallGameObject.GetComponent<BattleOrderBall>().Init();
		battleOrderBallGameObject.GetComponent<UISprite>().alpha = 0;
		
		return battleOrderBallGameObject;
	}
	
	/// <summary>
	/// Creates the battle order small ball.
	/// </summary>
	private void CreateBattleOrderSmallBall()
	{
		battleOrderSmallBallGameObject = CreateBattleOrderBall(BattleOrderBallSize.Small);
		battleOrderSmallBallGameObject.transform.localPosition = new Vector3(-310, 133, 0);
		battleOrderBallGameObjectList.Add(battleOrderSmallBallGameObject);
	}
	
	/// <summary>
	/// Creates the battle order big ball.
	/// </summary>
	private void CreateBattleOrderBigBall()
	{
		battleOrderBigBallGameObject = CreateBattleOrderBall(BattleOrderBallSize.Big);
		battleOrderBigBallGameObject.transform.localPosition = new Vector3(-270, 65, 0);
		battleOrderBigBallGameObject.transform.localScale = new Vector3(0.66f, 0.66f, 0f);
		battleOrderBigBallGameObject.GetComponent<BattleOrderBall>().RotateForever();
		battleOrderBallGameObjectList.Add(battleOrderBigBallGameObject);
	}

	/// <summary>
	/// Creates the battle order ball arrow.
	/// </summary>
	private void CreateBattleOrderBallArrow()
	{
		// The arrow shares the big ball's position and x/y scale and is not kept in a field.
		GameObject arrow = 
			InstantiateUtil.InstantiateObject("battleOrderBallArrow", "prefab/battleOrderBallArrow", 
			                                  new Vector3(-270, 65, 0), 
			                                  new Vector3(0.66f, 0.66f, 1), 
			                                  transform, false);
		arrow.GetComponent<UISprite>().alpha = 0;
	}
	
	/// <summary>
	/// Creates the battle order ball for last turn.
	/// </summary>
	private void CreateBattleOrderBallForLastTurn()
	{
	}

	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void SetTarget(BattlePlayer battlePlayer, bool isShow)
	{
		// With isShow true a missing gunsight is rebuilt under the big ball; with isShow false it
		// is never created, so hiding a destroyed gunsight does nothing.
		if (isShow == true && battleGunsightGameObject == null)
		{
			CreateTarget();
		}
		// If the player has no order ball nothing changes; otherwise the gunsight is reparented
		// onto it and its local transform reset, so it sits centred at 0.7 scale before being
		// shown or hidden.
		if (battleGunsightGameObject != null && battlePlayer.battleOrderBall != null)
		{
			battleGunsightGameObject.SetActive(true);
			battleGunsightGameObject.transform.parent = battlePlayer.battleOrderBall.transform;
			battleGunsightGameObject.transform.localPosition = Vector3.zero;
			battleGunsightGameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			battleGunsightGameObject.transform.localRotation = Quaternion.identity;
			if (isShow == true)
			{
				battleGunsightGameObject.SetActive(true);
				battleGunsightGameObject.GetComponent<UISprite>().alpha = 1;
			}
			else
			{
				battleGunsightGameObject.SetActive(false);
				battleGunsightGameObject.GetComponent<UISprite>().alpha = 0;
			}
		}
	}
	
	/// <summary>
	/// Creates the battle order.
	/// </summary>
	public void CreateBattleOrderRotate(BattlePlayer battlePlayer, int _comboTime)
	{
		// The effect prefab path ends in the player's elementalID, e.g. 2 gives
		// effects/prefab/battleOrderRotate2. SetDestination must precede FlyToCurve, which flies
		// toward the stored destination.
		GameObject battleOrderIconGameObject =
			new BattleOrderRotateGameObjectFactory().Create(battlePlayer, transform);
		
		BattleOrderIcon battleOrderIcon = battleOrderIconGameObject.GetComponent<BattleOrderIcon>();
		battleOrderIcon.SetDestination(battlePlayer);
		battleOrderIcon.flyToComplete += FlyToCompleteHandler;
		battleOrderIcon.FlyToCurve(battlePlayer, _comboTime);
	}
	
	/// <summary>
	/// Flies to complete handler.
	/// </summary>
	/// <param name="go">Go.</param>
	private void FlyToCompleteHandler(GameObject go, BattlePlayer battlePlayer)
	{
		// Unsubscribes and destroys the icon; the flash coroutine runs on this panel, so it
		// outlives the icon. Friend players get one sound, every other player type the other.
		go.GetComponent<BattleOrderIcon>().flyToComplete -= FlyToCompleteHandler;
		Destroy(go);
		StartCoroutine(ShowBattleFlashIcon(battlePlayer));

		if (battlePlayer.playerType == PlayerType.Friend)
		{
			CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
			criAtomSourceCreator.CreateSE("SE_011022");
		}
		else
		{
			CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
			criAtomSourceCreator.CreateSE("SE_011023");
		}
	}
	
	/// <summary>
	/// Shows the duel flash icon.
	/// </summary>
	public IEnumerator ShowBattleFlashIcon(BattlePlayer battlePlayer)
	{
		// After half a second the flash clip is built under the player's transform; the attached
		// BattleFlashIcon carries the player so BattleFlashIconCompleteHandler can read it back
		// from the clip.
		yield return new WaitForSeconds(0.5f);
		
		GameObject battleFlashIcon = 
			InstantiateUtil.InstantiateObject("duelOrderIcon", "prefab/uniswf", 
			                                  Vector3.zero, Vector3.one, 
			                                  battlePlayer.transform, true);
		battleFlashIcon.layer = 9;
		UniswfMovieClip uniswfMovieClip = battleFlashIcon.AddComponent<UniswfMovieClip>();
		uniswfMovieClip.Create("BattleUI.swf:duel_order_icon", true, true, false, true);
		BattleFlashIcon bfi = battleFlashIcon.AddComponent<BattleFlashIcon>();
		bfi.battlePlayer = battlePlayer;
		battleFlashIcon.transform.localPosition = new Vector3(-170, 100, -1999);
		
		uniswfMovieClip.sendRemoveUniSwfEffect += BattleFlashIconCompleteHandler;
		if (battlePlayer.playerType == PlayerType.Friend)
		{
			CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
			criAtomSourceCreator.CreateSE("SE_011022");
		}
		else
		{
			CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
			criAtomSourceCreator.CreateSE("SE_011023");
		}
	}
	
	/// <summary>
	/// Battles the flash icon complete handler.
	/// </summary>
	/// <param name="uniswfMovieClip">Uniswf movie clip.</param>
	private void BattleFlashIconCompleteHandler(UniswfMovieClip uniswfMovieClip)
	{
		// The player is read before unsubscribing; with no subscriber or after a quit, no event is
		// raised.
		BattlePlayer battlePlayer = uniswfMovieClip.GetComponent<BattleFlashIcon>().battlePlayer;
		uniswfMovieClip.sendRemoveUniSwfEffect -= BattleFlashIconCompleteHandler;
		if (sendCreateAndShowComplete != null && BattleDataManager.hasQuit == false)
		{
			sendCreateAndShowComplete(this, battlePlayer);	
		}
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	public void Destroy()
	{
		// This parameterless overload calls the static UnityEngine.Object.Destroy for each ball
		// and the gunsight; the objects passed to Init are not destroyed here.
		Destroy(battleOrderSmallBallGameObject);
		Destroy(battleOrderBigBallGameObject);
		Destroy(battleGunsightGameObject);
		if (lastTurnBattleOrderBallGameObject != null)
		{
			Destroy(lastTurnBattleOrderBallGameObject);
		}
	}
	
	/// <summary>
	/// Creates the last turn battle order ball.
	/// </summary>
	public void CreateLastTurnBattleOrderBall(BattleOrderBall battleOrderBall)
	{
		//生成条
		if (lastTurnBattleOrderBallGameObject == null)
		{
			lastTurnBattleOrderBallGameObject = new BattleOrderBallGameObjectFactory().Create(BattleOrderBallSize.Small, transform);
			
			//生成图片
			BattleOrderIconGameObjectFactory decreaseFactory = gameObject.AddComponent<BattleOrderIconGameObjectFactory>();
			lastTurnBattleOrderIconGameObject = decreaseFactory.Create(battleOrderBall, lastTurnBattleOrderBallGameObject.transform);
			
			lastTurnBattleOrderIconGameObject.transform.localPosition = Vector3.zero;
			lastTurnBattleOrderIconGameObject.transform.localScale = Vector3.one;
			
			lastTurnBattleOrderBallGameObject.transform.localPosition = battleOrderSmallBallGameObject.transform.localPosition;
			Destroy(decreaseFactory);
		}	
	}
	
	/// <summary>
	/// Destroies the last turn battle order ball game object.
	/// </summary>
	public void DestroyLastTurnBattleOrderBallGameObject()
	{
		// The field is not cleared, but a destroyed Unity object compares equal to null once the
		// frame ends, letting a later CreateLastTurnBattleOrderBall build a new one.
		if (lastTurnBattleOrderBallGameObject != null)
		{
			Destroy(lastTurnBattleOrderBallGameObject);
		}
	}
}
