/*
 * Drives the staggered entry animation of a page's menu buttons. It listens to SceneController
 * move-in events and ignores those for other objects. When its page starts moving in it resets
 * every MenuButtonNew, and once the move completes it starts them one by one from a coroutine.
 */
using UnityEngine;
using System.Collections;
using Game.Scene.Common;

public class SenceListButtonHelp : MonoBehaviour
{
    public MoveAnimation sencePage;

    #region Unity Event

    void Awake()
    {
		// Must be set before ResetAllButtonAnim below, which iterates sencePage.buttons.
		sencePage = gameObject.GetComponent<MoveAnimation>();

        SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
        SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
        ResetAllButtonAnim();
    }
    
	// Use this for initialization
	void Start ()
    {		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
    
    void OnDestroy()
    {
        // Skips unsubscribing when no SceneController instance exists any more.
        if (SceneController.sharedInstance == null)
        {
            return;
        }
        SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;

    }

    public void ResetAllButtonAnim()
    {
		foreach (GameObject go in sencePage.buttons)
		{
			MenuButtonNew buttonMono = go.GetComponent<MenuButtonNew>();
			if (buttonMono != null)
			{
				buttonMono.ResetAnim();
			}
		}
    }
    public IEnumerator StartAllButtonAnim()
    {    
		foreach (GameObject go in sencePage.buttons)
		{
			MenuButtonNew buttonMono = go.GetComponent<MenuButtonNew>();
			if (buttonMono != null)
			{
				buttonMono.StartAnim();
                // The delay follows only buttons that have a MenuButtonNew, so with 8 such buttons
                // the last one starts 0.35 s after the first.
                yield return new WaitForSeconds(0.05f);

			}
		}
	}

    public void StopAllButtonAnim()
    {
        foreach (GameObject go in sencePage.buttons)
        {
            MenuButtonNew buttonMono = go.GetComponent<MenuButtonNew>();
            if (buttonMono != null)
            {
                buttonMono.StopAnim();
            }
        }
    }
    #endregion

    #region Private Method
    private void ViewMoveInStart(GameObject go)
    {
        if (go != gameObject) { return; }

        ResetAllButtonAnim();
        
    }
    private void ViewMoveInComplete(GameObject go)
    {
        if (go != gameObject) { return; }
        StartCoroutine(StartAllButtonAnim());
         
    }
    #endregion
}
