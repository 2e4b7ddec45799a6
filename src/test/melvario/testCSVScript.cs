using UnityEngine;
using Game.Manager;

namespace test.melvario {
	/// <summary>
	/// Test behaviour that loads master CSV data once when the scene starts.
	/// </summary>
	public class testCSVScript : MonoBehaviour {

		void Start () {
			testMasterCsvData ();
		}


		void testMasterCsvData() {
			LoadManager.LoadMasterCSVData ();
		}

		void testItemData(){}
		// Update is called once per frame
		void Update () {
		
		}
	}
}
