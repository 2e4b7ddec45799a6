// Stand-in for NGUI: labels keep their text, font, colour, size and style; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	[SerializeField] string mText = "";
	[SerializeField] bool mTextSet;
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] Font mTrueTypeFont;
	UIFont mFont;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>Until set, a label the stand-in made up for a missing prefab holds the number the scripts count from.</summary>
	public string text
	{
		get { return mTextSet || !Engine.MadeUp(this) ? mText : "0"; }
		// Once set, even to an empty text, the label gives back what was set instead of the
		// made-up value. In NGUI the getter always returns the stored text.
		set
		{
			mText = value ?? "";
			mTextSet = true;
		}
	}

	/// <summary>The text as it would be laid out; with no layout, the text itself.</summary>
	public string processedText
	{
		get { return text; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set
		{
			mTrueTypeFont = value;
			if (value != null)
				mFont = null;
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set
		{
			mFont = value;
			if (value != null)
				mTrueTypeFont = null;
		}
	}

	public Object ambigiousFont
	{
		get { return mFont != null ? (Object)mFont : mTrueTypeFont; }
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null)
				bitmapFont = bf;
			else
				trueTypeFont = value as Font;
		}
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { mApplyGradient = value; }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}
}
