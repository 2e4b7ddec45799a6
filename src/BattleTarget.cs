using UnityEngine;

/// <summary>
/// Has no behaviour of its own; only the component's presence can matter.
/// </summary>
public class BattleTarget : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }
}
