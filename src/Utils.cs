using System;
using UnityEngine;

/// <summary>
/// Small scene helpers shared by the screens: layers, the tap-to-close area over an effect, and
/// the full-screen input mask.
/// </summary>
public class Utils
{
	/// <summary>
	/// The full-screen mask made by CreateMask; it blocks taps until CloseMask.
	/// </summary>
	public static GameObject mask;

	private static GameObject clickCloseObject;

	/// <summary>
	/// Puts the object and all its descendants on the layer.
	/// </summary>
	public static void SetGameObjLayer(Transform trans, int layer)
	{
		trans.gameObject.layer = layer;
		foreach (Transform child in trans)
		{
			SetGameObjLayer(child, layer);
		}
	}

	/// <summary>
	/// Lays a full-screen tap area over the UI; a tap runs onClicked and removes the area.
	/// </summary>
	public static GameObject CreateGameObjectClickClose(Action onClicked)
	{
		GameObject go = CreateScreenCover("GameObjectClickedClose");
		GameObjectClickedClose clickedClose = go.AddComponent<GameObjectClickedClose>();
		clickedClose.onClicked = onClicked;
		clickCloseObject = go;
		return go;
	}

	/// <summary>
	/// Removes the last tap area made by CreateGameObjectClickClose without running its callback.
	/// </summary>
	public static void CloseGameObjectClickClose()
	{
		if (clickCloseObject != null)
		{
			GameObject.Destroy(clickCloseObject);
			clickCloseObject = null;
		}
	}

	public static void CreateMask()
	{
		if (mask == null)
		{
			mask = CreateScreenCover("Mask");
		}
	}

	public static void CloseMask()
	{
		if (mask != null)
		{
			GameObject.Destroy(mask);
			mask = null;
		}
	}

	/// <summary>
	/// Sets the label's text again so it is laid out anew (a label can show broken glyphs after the
	/// font texture was rebuilt).
	/// </summary>
	public static void FixBrokenWord(UILabel label)
	{
		string text = label.text;
		label.text = string.Empty;
		label.text = text;
	}

	/// <summary>
	/// The resource name without its file extension, as used for a sprite name.
	/// </summary>
	public static string subString(string resourceName)
	{
		if (string.IsNullOrEmpty(resourceName))
		{
			return resourceName;
		}
		int dot = resourceName.LastIndexOf('.');
		return dot > 0 ? resourceName.Substring(0, dot) : resourceName;
	}

	/// <summary>
	/// A transparent sprite with a collider covering the screen, under the UI container.
	/// </summary>
	private static GameObject CreateScreenCover(string name)
	{
		GameObject go = new GameObject(name);
		GameObject container = GameObject.Find("UIContainer");
		if (container != null)
		{
			go.transform.parent = container.transform;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.width = 640;
		sprite.height = 1136;
		sprite.color = new Color(0f, 0f, 0f, 0f);
		BoxCollider collider = go.AddComponent<BoxCollider>();
		collider.size = new Vector3(640f, 1136f, 0f);
		return go;
	}
}
