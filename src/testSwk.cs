/*
 * On Start, builds a screen inside the object named UIContainer. It instantiates header and footer
 * prefabs under it, creates an empty coreContainer at local z 1, then instantiates the
 * PartyCompile prefab and pushes it through SceneController with its Japanese title.
 */
using Game.Language;
using Game.Scene.Common;
using UnityEngine;

public class testSwk : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		GameObject ui = GameObject.Find("UIContainer");
		GameObject header = GameObject.Instantiate(Resources.Load("prefab/header")) as GameObject;
		header.transform.parent = ui.transform;
		// Setting transform.parent keeps the world scale, so local scale is reset to one
		// afterwards.
		header.transform.localScale = new Vector3(1,1,1);
		
		GameObject coreContainer = new GameObject();
		coreContainer.name = "coreContainer";
		coreContainer.transform.parent = ui.transform;
		coreContainer.transform.localScale = new Vector3(1,1,1);
		coreContainer.transform.localPosition = new Vector3(0,0,1);
		
		GameObject footer = GameObject.Instantiate(Resources.Load("prefab/footer")) as GameObject;
		footer.transform.parent = ui.transform;
		footer.transform.localScale = new Vector3(1,1,1);
		
		GameObject pc = GameObject.Instantiate(Resources.Load("prefab/PartyCompile")) as GameObject;
		pc.name = "PartyCompile";
		SceneController.GetInstance ().PushPrefabWithName (pc, LanguageJP.PartyCompile_Title, false);
	}
}
