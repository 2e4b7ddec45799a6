/*
 * Runs the optional onClicked callback, then destroys its own GameObject.
 */
using System;
using UnityEngine;

public class GameObjectClickedClose : MonoBehaviour
{
	public Action onClicked;

	public void OnClick()
	{
		if(onClicked != null)
		{
			onClicked();
		}
		Destroy(gameObject);
	}
}
