/*
 * Fills the "warnings" child with a staggered, randomly sparse grid of warning sprites on Start.
 * FadeOut plays the root alpha tween in reverse after a delay. When that tween finishes,
 * sendWarningComplete is raised with this component so listeners can react.
 */
using UnityEngine;
using Game.Scene.Common;

public class BattleWarning : MonoBehaviour {
    public delegate void SendWarningComplete(BattleWarning battleWarning);

    public event SendWarningComplete sendWarningComplete;

    private GameObject warning;
    private GameObject warnings;
    private int numOfRow = 20;
    private int numOfCol = 5;
    private int warningOfWidth = 150;
    private int warningOfHeight = 50;
    private int gap = 10;

    void Start () {

        warnings = gameObject.transform.FindChild("warnings").gameObject;

        for(var i = 0; i < numOfCol; i++)
        {
            for(var j = 0; j < numOfRow; j ++)
            {
                // Range(0, 100) returns 0–99, of which 50 are even, so each of the 100 cells gets
                // a sprite about half the time. Even rows use warning1 and odd rows use warning2.
                if (UnityEngine.Random.Range(0, 100) % 2 == 0)
                {
                    if(j % 2 == 0)
                    {
                        // Columns step 160 apart and each column is raised by half a row. For i =
                        // 1 and j = 2, x = 150 - 300 - 10 = -160 and y = 100 + 25 = 125.
                        warning = InstantiateUtil.InstantiateObject("warning1" , "prefab/warning1" , new Vector3(i * warningOfWidth - warningOfWidth * 2 - gap * i, j * warningOfHeight + i * warningOfHeight / 2 , 0) , Vector3.one , warnings.transform , false);
                    }
                    else
                    {
                        warning = InstantiateUtil.InstantiateObject("warning2" , "prefab/warning2" , new Vector3(i * warningOfWidth - warningOfWidth * 2 - gap * i, j * warningOfHeight + i * warningOfHeight / 2 , 0) , Vector3.one , warnings.transform , false);
                    }
                    // A random start delay of 0 to 1 second keeps the sprites from pulsing in
                    // step.
                    warning.GetComponent<TweenAlpha>().delay = UnityEngine.Random.Range(0f, 1f);
                }
            }
        }
	}

    public void FadeOut()
    {
        TweenAlpha TweenAlpha = this.gameObject.GetComponent<TweenAlpha>();
        // The reverse play starts after a 3-second delay and fades the whole root out.
        TweenAlpha.delay = 3;
        TweenAlpha.PlayReverse();
        EventDelegate.Add(TweenAlpha.onFinished, this.OnFinished);
    }

    void OnFinished()
    {
        if (sendWarningComplete != null)
        {
            sendWarningComplete(this);
        }
    }
}
