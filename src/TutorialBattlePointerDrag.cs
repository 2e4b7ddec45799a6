/*
 * Holds two small tutorial components. One cycles the drag pointer's three sprites once per
 * second. The other destroys itself when clicked and runs its callback from OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBattlePointerDrag : MonoBehaviour
{
    private int timeCount = 0;
    private float timeSPane = 0;
    private List<GameObject> spritList;


    // Use this for initialization
	private void Start ()
	{
        spritList = new List<GameObject>();
        spritList.Add(transform.FindChild("sprite1").gameObject);
        spritList.Add(transform.FindChild("sprite2").gameObject);
        spritList.Add(transform.FindChild("sprite3").gameObject);

	}

    /// <summary>
    /// アイコンアニメを表示します
    /// </summary>
    /// <param name="count"></param>
    private void Ainimat(int count)
    {
        // Shows the first count sprites and hides the rest; a count of 0 hides all of them.
        for (int i = 1; i <= spritList.Count; i++)
        {
            if (i <= count)
            {
                spritList[i - 1].SetActive(true);
            }
            else {
                spritList[i - 1].SetActive(false);
            }
        }
    }

	private void Update ()
	{
        // The subtraction keeps the leftover time. With three sprites, timeCount % 4 gives 1, 2,
        // 3, 0, so one, two, then three sprites show, then none, repeating.
        timeSPane += Time.deltaTime;
        if (timeSPane > (float)1)
        {
            timeSPane--;
            timeCount++;
            Ainimat(timeCount % (spritList.Count+1));
        }
	}
}

public class TutorialButton : MonoBehaviour
{
    public delegate void ClickDelegate();

    public TutorialButton.ClickDelegate onclick;

	private void OnClick()
	{
        // The callback runs from OnDestroy, so it also fires when the object is destroyed any
        // other way.
        Destroy(gameObject);
	}

    public void SetClickCallback(TutorialButton.ClickDelegate callback)
    {
        onclick = callback;
    }

    private void OnDestroy()
    {
        if (onclick != null)
        {
            onclick();
        }
    }
}
