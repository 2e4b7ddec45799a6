/*
 * Gives a popup its back-key action: OnBackKeyDown runs exactly one handler. It prefers the
 * no-argument callback, then the listener that receives this popup's GameObject, and closes the
 * current popup only when both are unset.
 */
using UnityEngine;
using Game.Scene.Common;

public class AndroidPopupBackCheck : MonoBehaviour {

    public delegate void EventTriggerDle();
    public delegate void EventListenerDle(GameObject btn);
    private float _timeSpan = 0f;
    [HideInInspector]
    public EventTriggerDle EventTriggerDleCallback = null;
    [HideInInspector]
    public EventListenerDle EventListenerDleCallback = null;

    // Use this for initialization
	void Start () 
    {
	}

    public void OnBackKeyDown() 
    {
        if (EventTriggerDleCallback != null) {
            EventTriggerDleCallback();
        }
        else if (EventListenerDleCallback != null) {
            EventListenerDleCallback(this.gameObject);
        }
        else {
            // ポップアップを閉じる。
            SceneController.GetInstance().ClosePopup ();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
