// Stand-in for NGUI: the UI camera's touch events. No screen is read; the player delivers taps and typing through SimulateClick and SimulateType.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject selectedObject;

	static GameObject mPressed;
	static Camera mCurrentCamera;

	/// <summary>The camera of the first UI camera, enabled or not.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in list)
				if (uc != null)
					return uc.GetComponent<Camera>();
			return null;
		}
	}

	/// <summary>The camera of the touch being handled, else the main UI camera.</summary>
	public static Camera currentCamera
	{
		get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; }
	}

	/// <summary>The first enabled UI camera: the one that takes touches.</summary>
	public static UICamera eventHandler
	{
		get
		{
			foreach (UICamera uc in list)
				if (uc != null && uc.enabled && uc.gameObject.activeInHierarchy)
					return uc;
			return null;
		}
	}

	void Awake()
	{
		if (!list.Contains(this))
			list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	public static bool IsPressed(GameObject go)
	{
		return go != null && mPressed == go;
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		if (obj == null)
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A tap on the object: OnPress(true), OnPress(false) then OnClick reach its scripts (UIEventListener
	/// and UIEventTrigger among them). Ignored, returning false, while every UI camera is disabled or
	/// the object is not active or its collider is off.
	/// </summary>
	public static bool SimulateClick(GameObject go)
	{
		if (!Touch(go))
			return false;
		mPressed = go;
		Notify(go, "OnPress", true);
		mPressed = null;
		Notify(go, "OnPress", false);
		Click(go);
		return true;
	}

	/// <summary>
	/// The finger goes down on the object (OnPress(true)), or lifts from it (OnPress(false), and
	/// OnClick unless it was dragged); Input sees the touch, and a ray hits the object, until then.
	/// </summary>
	public static bool SimulatePress(GameObject go, bool pressed, bool dragged)
	{
		if (pressed && !Touch(go))
			return false;
		Input.Finger(go, lastTouchPosition, pressed ? TouchPhase.Began : TouchPhase.Ended);
		mPressed = pressed ? go : null;
		Notify(go, "OnPress", pressed);
		if (!pressed && !dragged)
			Click(go);
		if (!pressed)
			mCurrentCamera = null;
		return true;
	}

	/// <summary>The pressed finger moves by delta on the screen: OnDrag reaches the object.</summary>
	public static void SimulateDrag(GameObject go, Vector2 delta)
	{
		lastTouchPosition += delta;
		Input.Finger(go, lastTouchPosition, TouchPhase.Moved);
		Notify(go, "OnDrag", delta);
	}

	// Whether the object takes touches now (a button is disabled by turning its collider off); the
	// touch is at its place on the screen.
	static bool Touch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		foreach (Collider c in go.GetComponents<Collider>())
			if (!c.enabled)
				return false;
		UICamera handler = eventHandler;
		if (handler == null && list.Count > 0)
			return false;
		Camera cam = handler != null ? handler.GetComponent<Camera>() : null;
		mCurrentCamera = cam;
		if (cam != null)
		{
			Vector3 sp = cam.WorldToScreenPoint(go.transform.position);
			lastTouchPosition = new Vector2(sp.x, sp.y);
		}
		return true;
	}

	static void Click(GameObject go)
	{
		if (selectedObject != go)
		{
			Notify(selectedObject, "OnSelect", false);
			selectedObject = go;
			Notify(go, "OnSelect", true);
		}
		Notify(go, "OnClick", null);
		mCurrentCamera = null;
	}

	/// <summary>Selects the object's UIInput, replaces its text by typing `text` into it (then `changed` runs as
	/// the input's change), and submits it.</summary>
	public static bool SimulateType(GameObject go, string text, EventDelegate.Callback changed = null)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		UIInput input = NGUITools.FindComponent<UIInput>(go);
		if (input == null)
		{
			UIInput[] inputs = go.GetComponentsInChildren<UIInput>();
			input = inputs.Length > 0 ? inputs[0] : null;
		}
		if (input == null || !input.enabled)
			return false;
		selectedObject = input.gameObject;
		input.value = "";
		input.Type(text);
		if (changed != null)
		{
			UIInput.current = input;
			changed();
			UIInput.current = null;
		}
		input.Submit();
		input.isSelected = false;
		return true;
	}
}

/// <summary>Hands NGUI's messages on its object to the delegates set on it.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	/// <summary>The click is delivered as the finger goes down rather than when it lifts.</summary>
	public bool fastClick = false;

	public static UIEventListener Get(GameObject go)
	{
		return NGUITools.AddMissingComponent<UIEventListener>(go);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null)
			onPress(gameObject, isPressed);
		if (isPressed && fastClick && onClick != null)
			onClick(gameObject);
	}

	void OnClick()
	{
		if (!fastClick && onClick != null)
			onClick(gameObject);
	}

	void OnDrag(Vector2 delta)
	{
		if (onDrag != null)
			onDrag(gameObject, delta);
	}
}

/// <summary>Runs its EventDelegate lists when NGUI's messages reach its object.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>The click is delivered as the finger goes down rather than when it lifts.</summary>
	public bool fastClick = false;

	void Run(List<EventDelegate> list)
	{
		UIEventTrigger prev = current;
		current = this;
		EventDelegate.Execute(list);
		current = prev;
	}

	void OnPress(bool pressed)
	{
		Run(pressed ? onPress : onRelease);
		if (pressed && fastClick)
			Run(onClick);
	}

	void OnClick()
	{
		if (!fastClick)
			Run(onClick);
	}
}
