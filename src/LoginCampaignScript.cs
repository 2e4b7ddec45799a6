/*
 * Runs the login-bonus popup. setData or setGuestData stores the entity, sizes the top and bottom
 * bars from the reward count, tweens both panels' clipOffset to zero and creates one hidden row
 * per reward. insertToStage then shows the rows one at a time, 0.2 s after setup and 0.1 s apart,
 * and enables clicks after the last row. For a guest, a click closes the popup at once; otherwise
 * the first click shows the pickup panel when there is a pickup image or message, and a later
 * click invokes callBack once isOver is set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Game.Scene;
using Game.Scene.Unit;
using Game.GlobalData;
using Game.Scene.Common;
using Game.BusinessEntities;

public class LoginCampaignScript : MonoBehaviour
{
	public GameObject topBar;

	public GameObject bottomBar;

	public GameObject nextRewordBg;

	public UILabel nameText;

	public TweenPosition nextPosition;

	public BELGeneralAPILogic.FunctionDel callBack;
    
	public UISprite nextImage;

	public UILabel nextText;

	public GameObject nextImageBg;

	public UIPanel topPanel;

	public UIPanel bottomPanel;

	public bool isGuest = false;

	private LoginBonusEntity loginBonusData;

	private QuestGuestBonusEntity quest_guest_bonus;

	private List<GameObject> itemList = new List<GameObject> ();

	private int addCount = 0;

	/// <summary>
	/// Holds 5 until setData or setGuestData replaces it with the reward count, which drives both
	/// the bar positions and the row layout.
	/// </summary>
	private int len = 5;

	/// <summary>
	/// Vertical spacing between rows, and the unit used to size the bars.
	/// </summary>
	private int setHeight = 105;

	private float startY;

	/// <summary>
	/// Stays false until every row has been shown, so early non-guest clicks are ignored.
	/// </summary>
	private bool isCanClick = false;

	/// <summary>
	/// Marks that the next click should invoke callBack. It is set by nextShowOver or by the
	/// no-pickup branch of clickHandle.
	/// </summary>
	private bool isOver = false;

	void Start ()
	{
		nextRewordBg.SetActive (false);

	}

	void Update ()
	{
	
	}


	public void setData (LoginBonusEntity value)
	{
		loginBonusData = value;
		// With an empty list no row is inserted, and insertToStage then accepts clicks.
		len = loginBonusData.reward_list.Count;
		nameText.text = changeString (loginBonusData.count_message);
		startAction ();
		topMoveCompletedHandle ();
	}

	public void setGuestData (QuestGuestBonusEntity value)
	{
		quest_guest_bonus = value;
		len = quest_guest_bonus.reward_list.Count;
		nameText.text = changeString (value.count_message);
		startAction ();
		topMoveCompletedHandleByGuest ();
	}

	private string changeString (string value)
	{
		value = value.Replace ("\\n", "\n");
		return value;
	}


	/// <summary>
	/// 开始动作
	/// </summary>
	public void startAction ()
	{
		// Integer arithmetic with len 5 gives 5*105/2 = 262, plus 50, so the top bar sits at 312.
		// The bottom bar uses -525/2 = -262, minus 50, giving -312, so the bars are symmetric
		// around the rows.
		topBar.transform.localPosition = new Vector3 (0, len * setHeight / 2 + 50, 0);
		// HOTween animates each panel's clipOffset to (0, 0) over 0.8 s.
		Holoville.HOTween.HOTween.To (topPanel, 0.8f, new Holoville.HOTween.TweenParms ().Prop ("clipOffset", new Vector2 (0, 0)));
		
		bottomBar.transform.localPosition = new Vector3 (0, -len * setHeight / 2 - 50, 0);
		Holoville.HOTween.HOTween.To (bottomPanel, 0.8f, new Holoville.HOTween.TweenParms ().Prop ("clipOffset", new Vector2 (0, 0)));
	}

	public void clickHandle ()
	{

		// The guest path skips the isCanClick check, so it closes even while rows are still
		// appearing. Without a callBack, the popup destroys itself.
		if (isGuest)
		{
			if (callBack != null)
			{
				callBack (true, gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy (this.gameObject);
			}
			return;
		}
		else if (isCanClick)
		{

			// Cleared first, so further taps while the pickup panel is showing do not run this
			// branch again.
			isCanClick = false;
			// && binds tighter than ||, so the condition is true when the pickup image name is
			// non-empty or the pickup message is non-empty.
			if (loginBonusData.pickup_image_resource_name != null && loginBonusData.pickup_image_resource_name != string.Empty ||
				loginBonusData.pickup_reward_message != null && loginBonusData.pickup_reward_message != string.Empty
			)
			{
				CriAtomSourceCreator sc = new CriAtomSourceCreator();
				sc.CreateSE("SE_010048");
				nextRewordBg.SetActive (true);
				return;
			}
			else
			{
				isOver = true;
			}
		}

		if (isOver)
		{
			// Reset before the callback, so the callback runs once per time isOver is set.
			isOver = false;
			if (callBack != null)
			{
				callBack (true, gameObject);
			}
		}

	}

	public void nextShowOver ()
	{	

		// Same atlas rule as the reward rows: unit rewards use the character atlas with "_thum",
		// and others use the contents atlas.
		if (loginBonusData.pickup_reward_type == (int)CommonRewardType.Unit)
		{
			nextImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
			nextImage.spriteName = loginBonusData.pickup_image_resource_name + "_thum";
		}
		else
		{
			nextImage.atlas = SceneCommon.CONTENTS_ATLAS;
			nextImage.spriteName = loginBonusData.pickup_image_resource_name;
		}
			

		// A null message leaves nextText as it was.
		if (loginBonusData.pickup_reward_message != null)
		{
			nextText.text = changeString (loginBonusData.pickup_reward_message);
		}

		nextImage.enabled = true;
		nextText.enabled = true;
		nextImageBg.SetActive (true);
		isOver = true;
	}

	public void topMoveCompletedHandle ()
	{
		MyDebug.Log (  "topMoveCompletedHandle");

		// With len 5, startY = 262 - 52 = 210. Rows are then placed at 210, 105, 0, -105 and -210.
		startY = len * setHeight / 2 - 52;


		for (int i = 0; i < len; i++)
		{
			GameObject item = (GameObject)Instantiate (Resources.Load ("prefab/loginCampaignItem"));
			item.GetComponent<LoginCampaignItemBase> ().setData (loginBonusData.reward_list [i]);

			item.SetActive (false);

			itemList.Add (item);
		}


		// The first row appears 0.2 s later. insertToStage is called by name through Invoke.
		Invoke ("insertToStage", 0.2f);
	}

	/// <summary>
	/// Matches topMoveCompletedHandle, except that rows are filled from quest rewards with
	/// setDataByQuest.
	/// </summary>
	private void topMoveCompletedHandleByGuest ()
	{

		startY = len * setHeight / 2 - 52;
		
		
		for (int i = 0; i < len; i++)
		{
			GameObject item = (GameObject)Instantiate (Resources.Load ("prefab/loginCampaignItem"));
			item.GetComponent<LoginCampaignItemBase> ().setDataByQuest (quest_guest_bonus.reward_list [i]);
			
			item.SetActive (false);
			
			itemList.Add (item);
		}

		
		Invoke ("insertToStage", 0.2f);
	}


	private void insertToStage ()
	{
		// addCount persists between calls, so each call shows the next hidden row and plays its
		// effect and sound.
		if (addCount < itemList.Count)
		{

			CriAtomSourceCreator sc = new CriAtomSourceCreator();
			sc.CreateSE("SE_010021");
			GameObject item = itemList [addCount];
			item.transform.parent = gameObject.transform;
			item.transform.localScale = Vector3.one;
			// Every row shares x -180. The y position steps down by setHeight from startY.
			item.transform.localPosition = new Vector3 (-180, startY - addCount * setHeight, 0);
			item.SetActive (true);
			item.GetComponent<LoginCampaignItemBase> ().play ();
			addCount++;
			
			if (addCount < itemList.Count)
			{
				Invoke ("insertToStage", 0.1f); 
			}
			else
			{
				isCanClick = true;
			}
		}
		else
		{
			isCanClick = true;
		}


	}
}
