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

	[SerializeField] string mValue = "";
	UILabel mLabel;

	public UILabel label
	{
		get
		{
			if (mLabel == null)
			{
				UILabel[] labels = GetComponentsInChildren<UILabel>(true);
				if (labels.Length > 0)
					mLabel = labels[0];
			}
			return mLabel;
		}
		set { mLabel = value; }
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
			if (label != null)
				label.text = value;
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
	public int paragraphHistory = 100;

	UILabel mLabel;
	List<string> mParagraphs = new List<string>();

	public UILabel textLabel
	{
		get
		{
			if (mLabel == null)
				mLabel = NGUITools.FindComponent<UILabel>(gameObject);
			return mLabel;
		}
		set { mLabel = value; }
	}

	public void Add(string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory)
			mParagraphs.RemoveAt(0);
		if (textLabel != null)
			textLabel.text = string.Join("\n", mParagraphs);
	}
}
