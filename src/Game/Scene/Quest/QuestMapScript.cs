/*
 * Sets up a chapter map with three buttons and moves a NextLabel marker above whichever button is
 * tapped. Start calls LoadResource, CreateWormSpineWorm and CreateButtons in that order.
 * CreateButtons finds Map, NextLabel and Button1 to Button3 by child name and renames the buttons
 * "0", "1" and "2", so ButtonClickHandler can parse an index from the name. currentButton changes
 * only in OnFinished, which is added to the onFinished list of NextLabel's TweenPosition.
 */
using UnityEngine;
using Game.Scene;

using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Quest
{
		public class QuestMapScript:MonoBehaviour
		{
		
				public BEQuestChapter beQuestMap;
		
				GameObject map;

				GameObject nextLabel;
	
				GameObject Button1;
	
				GameObject Button2;
	
				GameObject Button3;
	
				bool isJump;
	
				TweenPosition tweenPosition;
	
				GameObject currentButton;
	
				GameObject targetButton;

				GameObject[] buttonArray;
	
				Vector3[] positionArray;

				/// <summary>
				/// Index parsed from the name of the last tapped button. OnFinished reads it.
				/// </summary>
				int num;

				bool isFinished =true;
	
				// Use this for initialization
				void Start ()
				{
						LoadResource ();			
						CreateWormSpineWorm (this.gameObject);
						CreateButtons ();
				}
		
				/*
		 * 1.ボタンを作成 
		 * */
				void CreateButtons ()
				{	
						// Lookups go by child name, so the object needs Map and NextLabel
						// children, and Map needs Button1 to Button3.
						map = (GameObject)gameObject.transform.FindChild ("Map").gameObject;
						nextLabel = (GameObject)gameObject.transform.FindChild ("NextLabel").gameObject;
						Button1 = (GameObject)map.transform.FindChild ("Button1").gameObject;
						Button2 = (GameObject)map.transform.FindChild ("Button2").gameObject;
						Button3 = (GameObject)map.transform.FindChild ("Button3").gameObject;

						// These names become the indexes 0 to 2 that ButtonClickHandler parses and
						// OnFinished uses to index buttonArray.
						Button1.name="0";
						Button2.name="1";
						Button3.name="2";

						UIEventListener.Get (Button1).onClick = ButtonClickHandler;
						UIEventListener.Get (Button2).onClick = ButtonClickHandler;
						UIEventListener.Get (Button3).onClick = ButtonClickHandler;

						// Both start on Button3, which is index 2.
						currentButton = targetButton = Button3;
						positionArray=new Vector3[]{new Vector3(-216,147,-99),new Vector3(224,66,-99),new Vector3(-160,-180,-99)};
						buttonArray=new GameObject[]{Button1,Button2,Button3};
				}

				void ButtonClickHandler (GameObject go)
				{	


						targetButton = go;
						// int.Parse throws for a name that is not an integer, so only the renamed
						// buttons work here.
						num = int.Parse (go.name);
						// The TweenPosition is looked up on the first tap and cached after that.
						if (tweenPosition == null) {
								tweenPosition = nextLabel.GetComponent<TweenPosition> ();
						}

						// The marker is placed 140 units above the button at z = -0.5. For
						// example, a button at local (100, 50) puts it at (100, 190, -0.5).
						nextLabel.transform.localPosition =  new Vector3(targetButton.transform.localPosition.x,targetButton.transform.localPosition.y+140,-0.5f);
						CheckJump ();
						EventDelegate.Add (tweenPosition.onFinished, OnFinished);

				}

				void OnFinished ()
				{
					// Uses num from the most recent tap, so a tap made before this runs changes
					// which button becomes current.
					currentButton =buttonArray[num];
				}
				void CheckJump ()
				{
				}
		
				/// <summary>
				/// Reads the single character at index 6 of the name as a digit, which needs a name
				/// of at least 7 characters. For example, "Button2" gives 2.
				/// </summary>
				int SubstringName (GameObject go)
				{
						return int.Parse (go.name.Substring(6, 1));
				}

				private void LoadResource()
				{
					}
			

				private void CreateWormSpineWorm(GameObject parent)
				{
					}
		}
}
