/*
 * Wraps one uniswf MovieClip on the MovieClipBehaviour stage of the same GameObject. Create builds
 * the clip, adds it to the stage and can play it. It can also attach a RemoveUniSwfEffect whose
 * removal event is forwarded to sendRemoveUniSwfEffect listeners. Destroy takes the clip off the
 * stage and destroys the behaviour, the helper and this component. A skippable clip takes the same
 * removal path on a mouse press.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;

public class UniswfMovieClip : MonoBehaviour
{
	public delegate void SendRemoveUniSwfEffect(UniswfMovieClip uniswfMovieClip);
	public event SendRemoveUniSwfEffect sendRemoveUniSwfEffect;

	private RemoveUniSwfEffect removeUniSwfEffect;
	public MovieClip movieClip;
	private bool isCanBeSkip;
	private bool isNeedToRemove;
	public bool isNeedToPlay;
	private MovieClipBehaviour movieClipBehaviour;

	public MovieClip Create(string path, bool isPlay = false, bool needToSendEvent = true, bool canBeSkip = false, bool needToRemove = true)
	{
		MovieClipPlayer.swfProfile = null;
		movieClip = new MovieClip(path);
		isNeedToPlay = isPlay;
		isCanBeSkip = canBeSkip;
		isNeedToRemove = needToRemove;
		if(needToSendEvent) {
			removeUniSwfEffect = this.gameObject.AddComponent<RemoveUniSwfEffect>();
			removeUniSwfEffect.movieClip = movieClip;
			// The helper's removal event triggers RemoveUniSwfEffectHandler.
			removeUniSwfEffect.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
		}

		movieClipBehaviour = this.gameObject.GetComponent<MovieClipBehaviour>();

		movieClipBehaviour.stage.addChild(movieClip);
		if(isPlay) {
			movieClip.playAll();
		}
		return movieClip;
	}
	public void Destroy()
	{

		movieClipBehaviour.stage.removeChild(movieClip);
		movieClipBehaviour.stage = null;
		movieClip = null;
		removeUniSwfEffect.movieClip = null;
		GameObject.Destroy(movieClipBehaviour);
		GameObject.Destroy(removeUniSwfEffect);
		GameObject.Destroy(this);
	}

	void RemoveUniSwfEffectHandler()
	{
		// The handler detaches itself first, so a later call from Update does not stay subscribed
		// twice.
		removeUniSwfEffect.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
		if(sendRemoveUniSwfEffect != null) {
			// Listeners are told before any teardown, while the clip still exists.
			sendRemoveUniSwfEffect(this);
		}
		if(isNeedToRemove) {
			Destroy();
			// When removal is needed, the whole GameObject is destroyed as well as its components.
			GameObject.Destroy(this.gameObject);
		}


	}


	void Update()
	{
		if(isCanBeSkip) {
			if(Input.GetMouseButtonDown(0)) {
				RemoveUniSwfEffectHandler();
			}
		}
	}
}
