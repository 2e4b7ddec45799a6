using UnityEngine;
using pumpkin.display;

/// <summary>
/// Watches a playing movie clip and reports (sendRemoveUniSwfEffect) once it has reached its last
/// frame; clearing movieClip stops the watch.
/// </summary>
public class RemoveUniSwfEffect : MonoBehaviour
{
	public delegate void SendRemoveUniSwfEffect();
	public event SendRemoveUniSwfEffect sendRemoveUniSwfEffect;

	public MovieClip movieClip;

	void Update()
	{
		if (movieClip == null)
		{
			return;
		}
		if (movieClip.currentFrame >= movieClip.totalFrames)
		{
			movieClip = null;
			if (sendRemoveUniSwfEffect != null)
			{
				sendRemoveUniSwfEffect();
			}
		}
	}
}
