using UnityEngine;

public class TestWordAnimation : MonoBehaviour {

	public UILabel testLabel;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each click adds another CommonWordAnimation component; earlier ones are never removed.
	/// </summary>
	public void onClick(){
		CommonWordAnimation commonWordAni = gameObject.AddComponent<CommonWordAnimation>();
		commonWordAni.gapWidth = 20;
		commonWordAni.setWordString_changeScale(testLabel, 5, 0.05F);
	}
}
