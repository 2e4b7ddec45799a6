/*
 * Shows the damage rate score on a label, split into three tiers that each use their own bitmap
 * font. ShowScore brings the panel back if HideScore had parked it at x 1750. It counts the label
 * up to the new score or sets it directly, adds a flare effect, and enlarges the label before it
 * settles at a size tied to the score. The tier font is swapped only when the level changes, after
 * the count-up finishes.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.BusinessEntities;

public class BattleDamageRate : MonoBehaviour {

	private int curScore;

	private int oldLv = 1;
	private int newLv = 1;
	public UILabel label;
    public UILabel charLabel;

	private GameObject font_1;
	private GameObject font_2;
	private GameObject font_3;

	private Vector3 changeToScale = new Vector3 (3.5f, 3.5f, 0);
	public void init(){

	}

	public void ShowScore(int score){
		if(this.gameObject.transform.localPosition.x == 1750){
			this.gameObject.transform.localPosition = new Vector3(-135,120,this.gameObject.transform.localPosition.z);
		}
		// The label must already hold an integer, because the amount to animate comes from its
		// current text; e.g. label 120 and score 160 count up by 40.
		int changeScore = score - int.Parse (label.text);
		curScore = score;
		// Scores 100 to 149 are level 1 and 150 to 199 level 2; all others, including those below
		// 100, are level 3.
		if (score >= 100 && score < 150)
        {
			newLv = 1;
		} else if (score >= 150 && score < 200)
        {
			newLv = 2;
        }
        else
        {
			newLv = 3;
		}

        // A rise is counted up by a LabelTextAnimation, which passes itself to the callback for
        // removal. A drop or no change sets the text at once and calls the callback with no
        // object.
        if(changeScore > 0)
        {
            LabelTextAnimation lt = gameObject.AddComponent<LabelTextAnimation>();
            lt.combo = true;
            lt.delayTimeCount = 0.06f;
            lt.startAnimation(label, changeScore, true, ShowScoreCallBack);
        }
        else
        {
            label.text = score.ToString() + "";
            ShowScoreCallBack(true, null);
        }

        createFlage();
        
        // The label first grows to 3.5 times, then changeBig shrinks it to a scale based on the
        // score.
        HOTween.To(label.transform, .15f, new TweenParms().Prop("localScale", changeToScale).OnComplete(changeBig));
        
	}

    void createFlage()
    {
        GameObject flag = (GameObject)GameObject.Instantiate(Resources.Load("prefab/uniswf", typeof(GameObject)));
        flag.layer = 8;
        UniswfMovieClip mc = flag.AddComponent<UniswfMovieClip>();

        mc.Create("BattleUI.swf:count_flare", true, true, false, true);
        flag.transform.parent = this.gameObject.transform;
        flag.transform.localPosition = new Vector3(44, 27, 0);
        flag.transform.localScale = Vector3.one;
        
    }

    void changeBig()
    {
        Vector3 scale;
        float sc;
        // E.g. score 120 gives 1.6 × 0.8 = 1.28, and score 300 gives 2 × 1.5 = 3.
        if (curScore < 150)
        {
            sc = 1.6f * (curScore / 150f);
        }
        else
        {
            sc = 2f * (curScore / 200f);
        }

        scale = new Vector3(sc, sc, 0);
        HOTween.To(label.transform, .15f, new TweenParms().Prop("localScale", scale));
    }

    void ShowScoreCallBack(bool success, object obj)
    {
        if (oldLv != newLv)
        {
            oldLv = newLv;
            if (oldLv == 1)
            {

                // Each tier's font object is instantiated once and reused on later switches.
                if (font_1 == null)
                    font_1 = (GameObject)GameObject.Instantiate(Resources.Load("images/ui_image/UI_16RGBA/battelImage/font/150_1", typeof(GameObject)));
                label.bitmapFont = font_1.GetComponent<UIFont>();
                charLabel.bitmapFont = font_1.GetComponent<UIFont>();
            }
            else if (oldLv == 2)
            {
                if (font_2 == null)
                    font_2 = (GameObject)GameObject.Instantiate(Resources.Load("images/ui_image/UI_16RGBA/battelImage/font/150_2", typeof(GameObject)));
                label.bitmapFont = font_2.GetComponent<UIFont>();
                charLabel.bitmapFont = font_2.GetComponent<UIFont>();
            }
            else
            {
                if (font_3 == null)
                    font_3 = (GameObject)GameObject.Instantiate(Resources.Load("images/ui_image/UI_16RGBA/battelImage/font/200", typeof(GameObject)));
                label.bitmapFont = font_3.GetComponent<UIFont>();
                charLabel.bitmapFont = font_3.GetComponent<UIFont>();
            }
        }

        if (obj != null)
        {
            LabelTextAnimation lt = obj as LabelTextAnimation;
            lt.Destroy();
            Object.Destroy(lt);
        }
    }

	public void HideScore(){

		// The off-screen x of 1750 is the value ShowScore checks to bring the panel back.
		HOTween.To(this.gameObject.transform,0.1f,new TweenParms().Prop("localPosition",new Vector3(1750,515,0)));
	}
}
