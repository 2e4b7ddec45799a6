/*
 * Plays the battle section announcement and reports when it ends. ShowSection spawns a
 * round-announce movie clip under UIContainer, with a section sprite that fades in, slides left
 * and then fades out. When the clip signals its removal, the handler raises
 * sendBattleSectionComplete and destroys this component.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BattleSection : MonoBehaviour
{
    public delegate void SendBattleSectionComplete (BattleSection battleSection);
    public event SendBattleSectionComplete sendBattleSectionComplete;

    GameObject roundAnnounceGameObject;
    GameObject battleSectionGameObject;

    BattleDataManager battleDataManager;

    public BattleSection ()
    {
        battleDataManager = BattleDataManager.GetInstance ();
    }

    public void ShowSection ()
    {
        roundAnnounceGameObject = Game.Scene.Common.InstantiateUtil.InstantiateObject ("uniswf", "prefab/uniswf", new Vector3 (-320, 570, 0), Vector3.one, GameObject.Find ("UIContainer").transform);
        roundAnnounceGameObject.layer = 8;

        battleSectionGameObject = Game.Scene.Common.InstantiateUtil.InstantiateObject ("battleSection", "prefab/battleSection", new Vector3 (400, -318, 0), Vector3.one, roundAnnounceGameObject.transform);
        UISprite battleSectionObj = battleSectionGameObject.GetComponent<UISprite> ();
        UILabel labelOfSectionObj = battleSectionGameObject.transform.FindChild ("Label").GetComponent<UILabel> ();//当前章节
        // CurrentOfSection counts from zero: with 0 and a total of 3, the label reads BATTLE
        // 1/3.
        labelOfSectionObj.text = "BATTLE   " + (battleDataManager.CurrentOfSection + 1) + "/" + battleDataManager.TotalOfSection;

        // After a 0.1 s delay the sprite fades in over 1 s; OnComplete passes the sprite on to
        // HideSection.
        HOTween.To (battleSectionObj, 1, new TweenParms ()
            .Prop ("alpha", 1)
            .OnComplete (HideSection, battleSectionObj)
            .Delay (0.1f));
        HOTween.To (battleSectionObj.transform, 1, new TweenParms ()
            .Prop ("localPosition", new Vector3 (320, -318, 0)));

        UniswfMovieClip uniswfMovieClip = roundAnnounceGameObject.AddComponent<UniswfMovieClip> ();
        uniswfMovieClip.sendRemoveUniSwfEffect += BattleSectionCompleteHandler;
        uniswfMovieClip.Create ("BattleUI.swf:round_announce", true, true, false, true);
    }

    void BattleSectionCompleteHandler (UniswfMovieClip uniswfMovieClip)
    {
        uniswfMovieClip.sendRemoveUniSwfEffect -= BattleSectionCompleteHandler;
        sendBattleSectionComplete (this);
        // Removes only this component, not its GameObject.
        Destroy (this);
    }

    void HideSection (TweenEvent e)
    {
        // Fades the sprite out over 0.25 s after a 0.3 s pause.
        HOTween.To ((e.parms [0] as UISprite) as UISprite, .25f, new TweenParms ().Prop ("alpha", 0).Delay (0.3f));
    }
}
