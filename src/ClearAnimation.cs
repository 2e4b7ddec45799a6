/*
 * Relays Finish to the animationFinish callback with this component's GameObject, doing nothing
 * when no callback is assigned.
 */
using UnityEngine;

public class ClearAnimation : MonoBehaviour
{
    public  AnimationFinish animationFinish;

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}

    public void Finish()
    {
        if (animationFinish != null)
            animationFinish(this.gameObject);
    }

    public delegate void AnimationFinish(GameObject gameObject);
}
