/*
 * Sets up shared UI for the unit tutorial screens. Init switches to the my-page BGM if needed,
 * places the background and description prefabs under this object and caches their labels.
 * addPoint then lays out page-indicator dots, and changePointIndex highlights the dot at
 * currentIndex. Init must run first, since it creates pointList and pointSpriteList.
 */
using UnityEngine;
using Game.Scene.Common;
using System.Collections.Generic;
using Game.BusinessEntities;
using LitJson;

namespace Game.Scene.Tutorial
{
	/// <summary>
	/// ユニット画面のチュートリアルのベースにスクリプト
	/// </summary>
	public class TutorialUnitBase : MonoBehaviour
	{
		protected UILabel description;
		protected UILabel dialogTitle;
		protected GameObject pointList;
		private int _currentIndex = 0;
		protected	List<JsonData> secondTalkList;
		[HideInInspector]
		public string currentPage;
		protected UISprite currentSprite = null;
		protected List<UISprite> pointSpriteList = null;
		protected List<GameObject> objectList;

		protected int currentIndex{
			get{return _currentIndex;}
			set{_currentIndex = value;MyDebug.Log("currentIndex" + _currentIndex);}
		}

		public virtual void Init()
		{
			CriAtomSource BGMsound = GameObject.Find("SoundContainer").transform.FindChild("BGM_Sound").GetComponent<CriAtomSource>();
			string cueName = BGMsound.cueName;
			
			// The BGM is only started when another cue is playing, so one already running is not
			// restarted.
			if(cueName != "BGM_MYPAGE")
				new CriAtomSourceCreator().CreateBGM("BGM_MYPAGE");

			secondTalkList = new List<JsonData>();
			objectList = new List<GameObject>();
			GameObject tb = (GameObject)Instantiate(Resources.Load("prefab/TutorialBg"));
			tb.transform.parent = transform;
			tb.transform.localPosition = Vector3.zero;
			tb.transform.localScale = Vector3.one;

			GameObject td = (GameObject)Instantiate(Resources.Load("prefab/TutorialDesc"));
			td.transform.parent = transform;
			td.transform.localPosition = new Vector3(-4.4f,-394.5f,0);
			td.transform.localScale = Vector3.one;
			description = td.transform.FindChild("description").GetComponent<UILabel>();
			dialogTitle = td.transform.FindChild("Title").GetComponent<UILabel>();
			pointList = td.transform.FindChild("pointList").gameObject;
			pointSpriteList = new List<UISprite>();
		}

		/// <summary>
		/// Centres count dots 42.5 apart around zero. For example, count 3 gives startX = -(42.5 *
		/// 2) / 2 = -42.5, so the dots sit at -42.5, 0 and 42.5; count 1 places the single dot at 0
		/// with no copies.
		/// </summary>
		public void addPoint(int count)
		{
			float perWidth = 42.5f;
			//点の幅:42.5
			float startX = -(perWidth * (count - 1))/2;
			UISprite pointSprite1 = pointList.transform.FindChild("point1").GetComponent<UISprite>();
			pointSpriteList.Add(pointSprite1);
			pointSprite1.transform.localPosition = new Vector3(startX,pointSprite1.transform.localPosition.y);

			//add points
			for(int i = 1;i < count;i++)
			{
				GameObject pointSprite = (GameObject)Object.Instantiate(pointSprite1.gameObject);
				pointSprite.transform.parent = pointList.transform;
				// 次のドットを など　の文字は 42.5の大きさがある
				pointSprite.transform.localPosition = pointSprite1.transform.localPosition + new Vector3(i * perWidth,0);
				pointSprite.transform.localScale = Vector3.one;
				pointSprite.name = string.Format("point{0}", i);
				pointSpriteList.Add(pointSprite.GetComponent<UISprite>());
			}
		}

		/// <summary>
		/// Turns the previous dot white and the one at currentIndex blue; currentIndex must be a
		/// valid index into pointSpriteList.
		/// </summary>
		protected void changePointIndex()
		{
			if(currentSprite != null)currentSprite.spriteName = "dotsWhite";
			currentSprite = pointSpriteList[currentIndex];
			currentSprite.spriteName = "dotsBlue";
		}
	}
}
