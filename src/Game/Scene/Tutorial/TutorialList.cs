/*
 * Builds a horizontally paged list of tutorial characters and stores the one the player confirms.
 * Init fetches the JSON entries for the current page and creates one item per entry, 640 units
 * apart. Taps on the next and prev buttons and drags on the list all go through updateIndex, which
 * turns the SpringPanel target into a wrapped currentIndex. The confirm button writes that index
 * into the tutorial step data and moves to the next page.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Game.Scene.Common;
namespace Game.Scene.Tutorial {
public class TutorialList : TutorialUnitBase
{
	public UIScrollView scrollView;
	public UIWrapContent scrollGrid;
	public GameObject confirmBtn;
	public GameObject nextBtn;
	public GameObject prevBtn;

	private SpringPanel scrollPanel;
	private List<JsonData> sy;
	public List<GameObject> gObjectList;
	// Use this for initialization
	void Awake()
	{
		// Awake adds the SpringPanel so it already exists when Start assigns its onFinished
		// handler.
		scrollPanel = NGUITools.AddMissingComponent<SpringPanel>(scrollView.gameObject);
	} // Awake
	void Start ()
	{
		Init();
		scrollPanel.onFinished = changePointIndex;
		UIEventListener.Get(confirmBtn).onClick = onConfirmBtnClick;
		UIEventListener.Get(nextBtn).onClick    = onNextBtnClick;
		UIEventListener.Get(prevBtn).onClick    = onPrevBtnClick;
		scrollView.onDragFinished              += scrollViewDragFinished;
		dialogTitle.text = Game.Language.LanguageJP.TutorialBattleStep_GALDETRA;
		description.text = Game.Language.LanguageJP.TutorialCharaList_Text;

	} // Start

	// initialization
	public override void Init()
	{
		gObjectList = new List<GameObject>();
		base.Init();
		// The entries come from the page that base.Init leaves in currentPage, so base.Init must
		// run first.
		sy = TutorialController.getInstance().getDataByPage(currentPage);
		initscrollViewData();
	}
	// キャラリストの初期化
	private void initscrollViewData()
	{
		foreach(JsonData json in sy)
		{
			GameObject gObject = (GameObject) Instantiate(Resources.Load("prefab/TutorialListItemChara"));
			gObject.name = json["kindId"].ToString();
			gObject.GetComponent<TutorialListItemChara>().SetData(json);
			gObject.transform.parent = scrollGrid.transform;
			// Each item's x is its index times 640, so entry 2 sits at x = 1280, one page width
			// per entry.
			gObject.transform.localPosition = new Vector3(640 * gObjectList.Count , 0, 0);
			gObject.transform.localScale = Vector3.one;
			gObjectList.Add(gObject);
		}
		addPoint (sy.Count);
	}
	// ドラッグで割り込み処理
	private void scrollViewDragFinished()
	{
		updateIndex();
	}

	// 確定ボタンクリック時
	private void onConfirmBtnClick(GameObject button)
	{
		TutorialController.getInstance()._stepData.heroCharactor = currentIndex;
		TutorialController.getInstance().NextPage(currentPage, gameObject);
	}

	// next ボタンクリック時
	private void onNextBtnClick(GameObject button)
	{
		// Moving the spring target left by one 640-wide page brings the next item into view, and
		// enabling the panel starts the spring motion.
		scrollPanel.target.x -= 640;
		scrollPanel.enabled = true;
		updateIndex();
	}
	
	// prev ボタンクリック時
	private void onPrevBtnClick(GameObject button)
	{
		scrollPanel.target.x += 640;
		scrollPanel.enabled = true;
		updateIndex();
	}

	private void updateIndex()
	{
		// Unary minus applies before the division, and negative results wrap around. Example with
		// 3 entries: target.x = 640 gives -1 / ... = -1 % 3 = -1, then +3 = 2. sy must be
		// non-empty because the count is the divisor.
		currentIndex = - Mathf.RoundToInt(scrollPanel.target.x) / 640 % sy.Count;
		if (currentIndex < 0)
		{
			currentIndex += sy.Count;
		}
		changePointIndex ();
	}

	// Update is called once per frame
	void Update () {
		
	} // Update
}
}
