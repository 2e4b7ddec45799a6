/*
 * A test screen whose ten button handlers each pass a fixed battle JSON resource path to Go. Go
 * loads that battle data through APIs.LoadBattleData, disposes the current SceneController, then
 * starts loading the "Galdetra" scene asynchronously.
 */
using UnityEngine;
using Game.Api;
using Game.Scene.Common;

public class TestBattleJsonPickerScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
    
	// Update is called once per frame
	void Update ()
	{

	}

	private void Go (string name)
	{
		APIs.LoadBattleData (name);
		SceneController.GetInstance ().Dispose ();
		Application.LoadLevelAsync ("Galdetra");
	}

	/// <summary>
	/// clicked1 through clicked10 differ only in the number at the end of the path.
	/// </summary>
	public void clicked1 ()
	{
		Go ("BattleTestDataJson/battleJson_1");
	}

	public void clicked2 ()
	{
		Go ("BattleTestDataJson/battleJson_2");
	}

	public void clicked3 ()
	{
		Go ("BattleTestDataJson/battleJson_3");
	}

	public void clicked4 ()
	{
		Go ("BattleTestDataJson/battleJson_4");
	}

	public void clicked5 ()
	{
		Go ("BattleTestDataJson/battleJson_5");
	}

	public void clicked6 ()
	{
		Go ("BattleTestDataJson/battleJson_6");
	}

	public void clicked7 ()
	{
		Go ("BattleTestDataJson/battleJson_7");
	}

	public void clicked8 ()
	{
		Go ("BattleTestDataJson/battleJson_8");
	}

	public void clicked9 ()
	{
		Go ("BattleTestDataJson/battleJson_9");
	}

	public void clicked10 ()
	{
		Go ("BattleTestDataJson/battleJson_10");
	}
}
