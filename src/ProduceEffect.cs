using UnityEngine;

/// <summary>
/// Spins the sprite by a random 30 to 120 degrees about every 0.06 seconds, a jittery step instead
/// of smooth rotation.
/// </summary>
public class ProduceEffect : MonoBehaviour
{
	float time;

	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		
		if (time > 0.06f)
		{
			time = 0;
			transform.Rotate(Vector3.forward , Random.Range(30 , 120));
		}
	}
}
