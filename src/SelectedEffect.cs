/*
 * Sets x and y scale to 1.5, then turns the object 10 degrees about X each frame during alternate
 * real-time seconds.
 */
using UnityEngine;

public class selectedEffect : MonoBehaviour {

	void Start () {
        this.transform.localScale = new Vector2(1.5f, 1.5f);
	}

	void Update () {

        if(RealTime.time % 2 <= 1)
        {
            this.transform.localRotation *= Quaternion.Euler(new Vector3(10, 0, 0));
        }        
	}
}
