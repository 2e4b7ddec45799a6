/*
 * Shows a combo count that slides from x -90 to -110 while its sprite fades in. On hide it slides
 * on to -130 while fading out, then destroys its own game object when the fade ends. Both tweens
 * run for MOVE_SPEED seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class BattleComboValue : MonoBehaviour
{
    // Tween duration in seconds
    private const float MOVE_SPEED = 0.25f;

    private UILabel label = null;
    private UILabel shadow = null;

    public void ShowScore(int score)
    {
        label = gameObject.transform.FindChild("Label").GetComponent<UILabel>();
        shadow = label.transform.FindChild("Shadow").GetComponent<UILabel>();
        // A score of 1 leaves both the label and its shadow blank, so only counts of two or more
        // show a number.
        if (score == 1)
        {
            shadow.text = label.text = string.Empty;
        }
        else
        {
            shadow.text = label.text = score.ToString();
        }
        gameObject.transform.localPosition = new Vector3(-90, 60, 0);

        UISprite gameNumber = gameObject.GetComponent<UISprite>();
        HOTween.To(gameObject.transform,MOVE_SPEED,new TweenParms().Prop("localPosition",new Vector3(-110,60,0)));
        HOTween.To(gameNumber, MOVE_SPEED, new TweenParms().Prop("alpha", 1));
    }

    public void HideScore()
    {
        HOTween.To(gameObject.transform, MOVE_SPEED, new TweenParms().Prop("localPosition", new Vector3(-130, 60, 0)));
        // The game object itself is passed as the tween parameter, and DestroyValue takes it back
        // out of e.parms[0].
        HOTween.To(gameObject.GetComponent<UISprite>(), MOVE_SPEED, new TweenParms().Prop("alpha", 0).OnComplete(DestroyValue, gameObject));
    }

    private void DestroyValue(TweenEvent e)
    {
        GameObject gameObj = ((object[])e.parms)[0] as GameObject;
        GameObject.Destroy(gameObj);
        gameObj = null;
    }
}
