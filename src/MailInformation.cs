/*
 * When the close button is clicked, calls the assigned backFun with success true and no data; if
 * none is assigned, nothing happens.
 */
using UnityEngine;
using Game.Scene.Unit;
using Game.GlobalData;
using Game.Scene.Common;
using Game.BusinessEntities;

public class MailInformation : MonoBehaviour
{
	public BELGeneralAPILogic.FunctionDel backFun;
	public void OnCloseBtnClick()
	{
		if (backFun != null)
		{
			backFun(true, null);
		}
	}
	void Start ()
	{
	
	}
}
