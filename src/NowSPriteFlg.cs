/*
 * Once enabled, it calls the map's FetchFrontPage as soon as the object moves back across a page
 * boundary, then disables itself.
 */
using UnityEngine;

public class NowSPriteFlg : MonoBehaviour {

    public BossBattleNpcMap bossBattleNpcMap;
    private int index;

    // Use this for initialization
    void Start() {
        enabled = false;
    }

    // Update is called once per frame
    void Update() {
        // Page index is (y - 568) / 1136, cut toward zero. Entering at y 3976 gives 3, and y 3000
        // gives 2, which triggers the change.
        int now = (int)((transform.localPosition.y - 568) / 1136);
        if (System.Math.Abs(now) < System.Math.Abs(index)) {
            enabled = false;
            bossBattleNpcMap.FetchFrontPage();
        }
    }

    void OnEnable() {
        index = (int)((transform.localPosition.y - 568) / 1136);
    }

}
