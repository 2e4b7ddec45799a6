/*
 * Revives every friendly player in the dead list and reports when all of them are back. Reborn
 * clears the fight-over flag, resets each dead player and subscribes to its reborn signal. It then
 * tweens the Battle object back to the origin and turns off auto mode. RebornCompleteHandler drops
 * each player as it reports, adds an order ball, and raises rebornComplete once the dead list is
 * empty.
 */
using UnityEngine;
using Holoville.HOTween;

public class BattleRebornController : MonoBehaviour
{
    public delegate void RebornComplete ();
    public event RebornComplete rebornComplete;

    /// <summary>
    /// Static, so other classes can check it; it stays true from Reborn until the last dead friend
    /// reports back.
    /// </summary>
    public static bool isReborning = false;

    BattleDataManager battleDataManager;

    public void Init ()
    {
        battleDataManager = BattleDataManager.GetInstance ();
    }

    public void Reborn ()
    {
        isReborning = true;
        GameObject.Find ("Battle").GetComponent<BattleOrderBallManager> ().isFightOver = false;
        // Players stay in FriendsDeadList during this loop and leave it only in
        // RebornCompleteHandler, so the cached count matches the list for the whole loop.
        for (int i = 0, count = battleDataManager.FriendsDeadList.Count; i < count; i++) {
            BattlePlayer battlePlayer = battleDataManager.FriendsDeadList [i];
            battlePlayer.SetReadyAnimation (false);
            battlePlayer.isDead = false;
            battlePlayer.AddToList (true);
            battlePlayer.sendRebornComplete += new BattlePlayer.VoidDelegate (RebornCompleteHandler);
        }

        HOTween.To (GameObject.Find ("Battle").transform, 2f, new TweenParms ()
                    .Prop ("localPosition", Vector3.zero)
                    .OnComplete (DebugStartActorBehavior));

        GameObject battleHeader = GameObject.Find ("battleHeader");
        if (battleHeader != null) {
            battleHeader.GetComponent<BattleHeader> ().TurnOffAuto ();
        }
    }

    void DebugStartActorBehavior ()
    {
        Game.Manager.SkillPointManager.getInstance ().addPointToAllCharacter (99999, true);
        Game.Manager.SkillPointManager.getInstance ().addUnitSkillPoint (99999);
    }

    void RebornCompleteHandler (BattlePlayer battlePlayer)
    {
        battlePlayer.sendRebornComplete -= new BattlePlayer.VoidDelegate (RebornCompleteHandler);
        battleDataManager.FriendsDeadList.Remove (battlePlayer);
        GameObject.Find ("Battle").GetComponent<BattleOrderBallManager> ().InsertNewBall ();
        if (battleDataManager.FriendsDeadList.Count == 0) {
            isReborning = false;
            rebornComplete ();
        }
    }

}
