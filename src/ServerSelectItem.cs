using UnityEngine;

public class ServerSelectItem : MonoBehaviour {

	public UILabel urlLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets only the label; SettingPanel later reads this label text back as the chosen host.
	/// </summary>
	public void setData(string url){
		urlLabel.text = url;
	}
}
