/*
 * Pauses and resumes the battle. Pause sets Time.timeScale to 0, pauses HOTween tweens and stops
 * each flagged uniswf clip under UI Root. Resume undoes each step: it restores timeScale 1, plays
 * the tweens and restarts those clips.
 */
using UnityEngine;
using Holoville.HOTween;

public class BattlePauseManager : MonoBehaviour {

    public BattlePauseManager() { }

    public void Pause()
    {
        Time.timeScale = 0;
        HOTween.Pause();
        CleanUniswf(GameObject.Find("UI Root").transform, true);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        HOTween.Play();
        CleanUniswf(GameObject.Find("UI Root").transform, false);
    }

	//暂停或恢复需要播放的动画
    private void CleanUniswf(Transform trans,bool isPause)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            UniswfMovieClip moveclip = trans.GetChild(i).GetComponent<UniswfMovieClip>();
            
            if(moveclip != null)
            {
                if (isPause)
                {
                    if (moveclip.isNeedToPlay)
                    {
                        moveclip.movieClip.stopAll();
                    }
                }
                else
                {
					if(moveclip.isNeedToPlay){
						moveclip.movieClip.playAll();
					}
                }
            }
            
            // Recurses into every child whether or not it had a clip, so flagged clips at any
            // depth below UI Root are reached.
            CleanUniswf(trans.GetChild(i) ,isPause);
        }
    }
}
