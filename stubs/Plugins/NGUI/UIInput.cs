// Stand-in for NGUI: text input (typed text passes onValidate and the length limit, Submit tells onSubmit) and text lists.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;
	static UIInput selection;

	public int characterLimit = 0;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>The label that shows the text, as the prefab sets it; else the first label under the input.</summary>
	public UILabel label;

	[SerializeField] string mValue = "";

	UILabel Label
	{
		get
		{
			if (label == null)
			{
				UILabel[] labels = GetComponentsInChildren<UILabel>(true);
				if (labels.Length > 0)
					label = labels[0];
			}
			return label;
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit)
				value = value.Substring(0, characterLimit);
			if (mValue == value)
				return;
			mValue = value;
			if (Label != null)
				Label.text = value;
			UIInput prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
				selection = this;
			else if (selection == this)
				selection = null;
		}
	}

	/// <summary>Types the text as a player would: each character goes through onValidate and the limit; a rejected one is dropped, and typing stops when the input loses focus.</summary>
	public void Type(string text)
	{
		isSelected = true;
		StringBuilder sb = new StringBuilder(mValue);
		foreach (char typed in text ?? "")
		{
			if (!isSelected)
				break;
			if (characterLimit > 0 && sb.Length >= characterLimit)
				break;
			char c = typed;
			if (onValidate != null)
				c = onValidate(sb.ToString(), sb.Length, c);
			if (c != '\0')
				sb.Append(c);
		}
		value = sb.ToString();
		// the selected input's label shows what is typed, an empty text too
		if (Label != null)
			Label.text = mValue;
	}

	public void Submit()
	{
		UIInput prev = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = prev;
	}
}

/// <summary>Keeps the last paragraphHistory lines added and shows them on its label.</summary>
public class UITextList : MonoBehaviour
{
	/// <summary>The label that shows the lines, as the prefab sets it; else a label on the list's object.</summary>
	public UILabel textLabel;
	public int paragraphHistory = 100;

	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory)
			mParagraphs.RemoveAt(0);
		if (textLabel == null)
			textLabel = NGUITools.FindComponent<UILabel>(gameObject);
		if (textLabel != null)
			textLabel.text = string.Join("\n", mParagraphs);
	}
}
