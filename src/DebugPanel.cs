using UnityEngine;

/// <summary>
/// The battle's debug panel: its close button tells the battle panel (callBackFun), which removes
/// it and redraws the party bars.
/// </summary>
public class DebugPanel : MonoBehaviour
{
	public delegate void CallBackFun();

	public CallBackFun callBackFun;

	public void OnCloseClick()
	{
		if (callBackFun != null)
		{
			callBackFun();
		}
	}
}
