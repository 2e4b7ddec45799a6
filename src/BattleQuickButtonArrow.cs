/*
 * Turns its object by minus one degree about z each frame, so spin speed follows frame rate.
 */
using UnityEngine;

public class BattleQuickButtonArrow : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        transform.localEulerAngles += new Vector3(0,0,-1f);
    }
}
