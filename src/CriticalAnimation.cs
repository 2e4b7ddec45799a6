/*
 * Destroys its own game object when DestroyAnimation is called.
 */
using UnityEngine;

public class CriticalAnimation : MonoBehaviour
{
    public void DestroyAnimation()
    {
        Destroy(gameObject);
    }
}
