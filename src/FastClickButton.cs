using UnityEngine;

public class FastClickButton : MonoBehaviour {
  public FastClickButton(){ }
  
  // Use this for initialization
  void Start () {
    // Only components on this same GameObject are found; either, both or neither may exist.
    UIEventListener listener = GetComponent<UIEventListener>();
    if (listener != null) {
      listener.fastClick = true;
    }

    UIEventTrigger trigger = GetComponent<UIEventTrigger>();
    if (trigger != null) {
      trigger.fastClick = true;
    }
  }
	
	// Update is called once per frame
	void Update () {
	
	}
}
