using System;
using UnityEngine;
using Game.Scene;
using Game.Scene.Common;

/// <summary>
/// Popup asking the player's birthday before a purchase when the server has none on record. The
/// input step sends the entered date (rightDate) through popupClickedEvent; the caller then shows
/// the warning step for a valid age or the input error step for a rejected date.
/// </summary>
public class CheckBirthday : MonoBehaviour
{
	public enum innerStep
	{
		birthdayInput,
		birthdayWarning,
		birthdayInputError
	}

	public delegate void ButtonClickedCallback(PopupButtonType buttonType);

	[HideInInspector]
	public ButtonClickedCallback popupClickedEvent;

	[HideInInspector]
	public innerStep currentStep = innerStep.birthdayInput;

	[HideInInspector]
	public DateTime rightDate;

	public UIInput yearInput;
	public UIInput monthInput;
	public UIInput dayInput;
	public GameObject inputStep;
	public GameObject warningStep;
	public GameObject inputErrorStep;

	public static CheckBirthday CreateInit()
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("prefab/CheckBirthday"));
		go.name = "CheckBirthday";
		SceneController.GetInstance().PushInWindowPopupAtLayer(go, Vector3.zero, Vector3.one, null);
		return go.GetComponent<CheckBirthday>();
	}

	/// <summary>
	/// Shows the part of the popup for the step; the input stays open after an input error.
	/// </summary>
	public void Refresh(innerStep step)
	{
		currentStep = step;
		inputStep.SetActive(step != innerStep.birthdayWarning);
		warningStep.SetActive(step == innerStep.birthdayWarning);
		inputErrorStep.SetActive(step == innerStep.birthdayInputError);
	}

	/// <summary>
	/// On the input steps a real date is handed on, anything else shows the input error; on the
	/// warning step the popup closes.
	/// </summary>
	public void OnClickOK()
	{
		if (currentStep == innerStep.birthdayWarning)
		{
			SceneController.GetInstance().ClosePopup(false);
			return;
		}
		int year, month, day;
		if (int.TryParse(yearInput.value, out year) && int.TryParse(monthInput.value, out month) && int.TryParse(dayInput.value, out day)
			&& year >= 1 && year <= DateTime.Now.Year && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
		{
			rightDate = new DateTime(year, month, day);
			if (popupClickedEvent != null)
			{
				popupClickedEvent(PopupButtonType.ButtonTypeOK);
			}
		}
		else
		{
			Refresh(innerStep.birthdayInputError);
		}
	}

	public void OnClickClose()
	{
		SceneController.GetInstance().ClosePopup(false);
	}
}
