/*
 * In-battle menu whose give-up button, when clicked, unsubscribes its own handler so it cannot
 * fire twice, destroys the menu object and raises sendBackToQuest, which throws if nothing has
 * subscribed.
 */
using UnityEngine;

public class BattleMenu : MonoBehaviour
{
	public GameObject giveUp;

    public delegate void SendBackToQuest();
    public event SendBackToQuest sendBackToQuest;

    void Start()
    {
        UIEventListener.Get(giveUp).onClick += GiveUpClickHandler;
    }

    void GiveUpClickHandler(GameObject go)
    {
        UIEventListener.Get(giveUp).onClick -= GiveUpClickHandler;
        CloseMenu();
        sendBackToQuest();
    }

    void CloseMenu()
    {
        Destroy(gameObject);
    }
}
