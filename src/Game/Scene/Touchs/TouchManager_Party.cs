/*
 * Maps the first finger's touches onto the five member slots of one party container. Start records
 * the container index and builds one screen rectangle per member from the members' positions at
 * that moment. Update runs only while the "PartyCompile" object's index, negated, equals that
 * container index. A touch that begins stores the hit slot and sets touchBegin when a slot was
 * hit. An ended or cancelled touch clears both flags, and moved or stationary phases change
 * nothing.
 */
using UnityEngine;
using Game.Scene.Touchs;
using Game.Scene.Unit;
using Game.Scene;
using Game.Scene.Tutorial;

namespace Game.Scene.Touchs
{
	public class TouchManager_Party : MonoBehaviour {
		
		/// <summary>
		/// Sentinel for "no slot hit", outside the 0–4 range that a hit returns.
		/// </summary>
		const int INDEX_NONE = 8;
		const int MEMBER_WIDTH = 180;
		const int MEMBER_HEIGHT = 300;
		
		PartyMemberContainer compileView;
		
		Rect memberRect1;
		Rect memberRect2;
		Rect memberRect3;
		Rect memberRect4;
		Rect memberRect5;
		
		float uiCameraSize;
		
		int beginIndex;
		int endIndex;
		
		bool touchBegin;
		bool touchMove;

		int partyIndex;
		
		// Use this for initialization
		void Start () {
			
			
			
			
			beginIndex = endIndex = INDEX_NONE;
			touchBegin = touchMove = false;

			
			compileView = gameObject.GetComponent<PartyMemberContainer>();
			partyIndex = compileView.partyContainerIndex;
			
			uiCameraSize = UICamera.mainCamera.orthographicSize;
			
			TransformPlayerPosition();
		}
		
		//计算各Rect位置
		void TransformPlayerPosition()
		{
			// The slot size divides by the orthographic size, so size 1 gives 180×300 and size 2
			// gives 90×150.
			Vector3 UISize = new Vector3((float)MEMBER_WIDTH / uiCameraSize,(float)MEMBER_HEIGHT / uiCameraSize);
			
			// Rectangles are centred on each member's screen point, moved left by this object's
			// local x over the camera size and up by 30.
			float xOffset = this.transform.localPosition.x / uiCameraSize;
			
			Vector3 ScreenPoint1 = UICamera.mainCamera.WorldToScreenPoint(compileView.members [0].transform.position);
			memberRect1 = new Rect (ScreenPoint1.x - UISize.x / 2f - xOffset, ScreenPoint1.y - UISize.y / 2f + 30, UISize.x, UISize.y);
			
			Vector3 ScreenPoint2 = UICamera.mainCamera.WorldToScreenPoint(compileView.members [1].transform.position);
			memberRect2 = new Rect (ScreenPoint2.x - UISize.x / 2f - xOffset, ScreenPoint2.y - UISize.y / 2f + 30, UISize.x, UISize.y);
			
			Vector3 ScreenPoint3 = UICamera.mainCamera.WorldToScreenPoint(compileView.members [2].transform.position);
			memberRect3 = new Rect (ScreenPoint3.x - UISize.x / 2f - xOffset, ScreenPoint3.y - UISize.y / 2f + 30, UISize.x, UISize.y);
			
			Vector3 ScreenPoint4 = UICamera.mainCamera.WorldToScreenPoint(compileView.members [3].transform.position);
			memberRect4 = new Rect (ScreenPoint4.x - UISize.x / 2f - xOffset, ScreenPoint4.y - UISize.y / 2f + 30, UISize.x, UISize.y);
			
			Vector3 ScreenPoint5 = UICamera.mainCamera.WorldToScreenPoint(compileView.members [4].transform.position);
			memberRect5 = new Rect (ScreenPoint5.x - UISize.x / 2f - xOffset, ScreenPoint5.y - UISize.y / 2f + 30, UISize.x, UISize.y);
		}
		
		// Update is called once per frame
		void Update () {
			
			GameObject partyCompile = GameObject.Find ("PartyCompile");
			// 下标成负值用
			int tmpPartyIndex = -partyCompile.GetComponent<PartyCompile> ().partyIndex;

			// The index is stored negated, so -1 enables only container 1; other containers ignore
			// touches that frame.
			if (tmpPartyIndex != partyIndex) {
				return;
			}

			// Only touch 0 is read, so additional fingers are ignored.
			if (Input.touchCount > 0) {

				Touch touch = Input.GetTouch (0);
				
				// Rect.Contains uses only x and y, so z is set to 0.
				Vector3 touchPosition = new Vector3 (touch.position.x, touch.position.y, 0);

				switch (touch.phase) {

				case TouchPhase.Began:

					beginIndex = touchPlayerIndex (touchPosition);

					if (beginIndex != INDEX_NONE) {
						touchBegin = true;
					} else {
						touchBegin = false;
					}
						
					break;

				case TouchPhase.Ended:

					touchBegin = false;
					touchMove = false;
					
						break;

				// Cancelled is handled like Ended, so a touch interrupted by the system leaves no
				// slot pressed.
				case TouchPhase.Canceled:

					touchBegin = false;
					touchMove = false;

					break;
					
				default:

					break;
				}
			}

		}
		
		/// <summary>
		/// Checks the slots from 0 to 4 and returns the first match, so overlaps go to the lower
		/// index; no match yields INDEX_NONE.
		/// </summary>
		int touchPlayerIndex(Vector3 mPosition)
		{
			if (memberRect1.Contains (mPosition)) {
				return 0;
			} else if (memberRect2.Contains (mPosition)) {
				return 1;
			} else if (memberRect3.Contains (mPosition)) {
				return 2;
			} else if (memberRect4.Contains (mPosition)) {
				return 3;
			} else if (memberRect5.Contains (mPosition)) {
				return 4;
			}
			return INDEX_NONE;
		}
		
	}
}
