using UnityEngine;

/// <summary>
/// Lifetime of an effect object: finishtime seconds after it starts it reports the effect's
/// finish (sendFinishTimeEffect), and totalOfTime seconds after it starts it reports the removal
/// (sendRemoveTimeEffect) and destroys the object. The times may be set until the first frame.
/// </summary>
public class RemoveTimeEffect : MonoBehaviour
{
	public delegate void SendRemoveTimeEffect(GameObject go);

	public event SendRemoveTimeEffect sendRemoveTimeEffect;
	public event SendRemoveTimeEffect sendFinishTimeEffect;

	public float totalOfTime;
	public float finishtime;

	/// <summary>
	/// Children that keep their side when the effect is turned around (see EffectManager).
	/// </summary>
	public Transform[] noneFlipObject;

	private float elapsed;
	private bool finished;
	private bool removed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (!finished && elapsed >= finishtime)
		{
			finished = true;
			if (sendFinishTimeEffect != null)
			{
				sendFinishTimeEffect(gameObject);
			}
		}
		if (!removed && elapsed >= totalOfTime)
		{
			removed = true;
			if (sendRemoveTimeEffect != null)
			{
				sendRemoveTimeEffect(gameObject);
			}
			Destroy(gameObject);
		}
	}
}
