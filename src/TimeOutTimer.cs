/*
 * Watches a WWW request from a throwaway GameObject and reports a 408 through HttpErrorHandle once
 * the timeout, in seconds, runs out. Update destroys the object, cancelling the countdown, when
 * the request finishes or the reference is null.
 */
using System.Collections;
using UnityEngine;
using Game.Util;
using static Game.Api.APIs;

public class TimeOutTimer : MonoBehaviour
{
	private WWW www;
	private int timeout;
	private HttpResponseHandler httpResponseHandler;
	
	public void Init (WWW www, int timeout,HttpResponseHandler httpResponseHandler)
	{
		this.www = www;
		this.httpResponseHandler = httpResponseHandler;
		StartCoroutine (StartTimeout (timeout));
	}
	
	void Update ()
	{
		if (www != null && www.isDone) {
			StopAllCoroutines ();
			Destroy (this.gameObject);
		} else if(www == null){
			StopAllCoroutines ();
			Destroy (this.gameObject);
		}
	}

	private IEnumerator StartTimeout (int timeout)
	{
		yield return new WaitForSeconds (timeout);
	
		// This is reached only if Update has not destroyed the object first. It neither aborts the
		// WWW nor destroys the object.
		HttpErrorHandle.handleHttpError ("408", httpResponseHandler);
	}
	
	public static void InspectWWW (WWW www, int timeout,HttpResponseHandler httpResponseHandler)
	{
		GameObject go = new GameObject ();
		go.AddComponent<TimeOutTimer> ().Init (www, timeout,httpResponseHandler);
	}
}
