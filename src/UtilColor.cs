using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours written as text in the master data.
/// </summary>
public class UtilColor
{
	/// <summary>
	/// "ff8000" or "#ff8000cc" (hex, alpha optional) or "255_128_0[_204]" (components 0-255) as a
	/// Color; any other text gives white.
	/// </summary>
	public static Color GetColorFromString(string colorString)
	{
		if (string.IsNullOrEmpty(colorString))
		{
			return Color.white;
		}
		string text = colorString.Trim().TrimStart('#');
		byte[] components = new byte[] { 255, 255, 255, 255 };
		if (text.Contains("_"))
		{
			string[] parts = text.Split('_');
			for (int i = 0; i < parts.Length && i < 4; i++)
			{
				int value;
				if (!int.TryParse(parts[i], out value))
				{
					return Color.white;
				}
				components[i] = (byte)Mathf.Clamp(value, 0, 255);
			}
		}
		else
		{
			if (text.Length != 6 && text.Length != 8)
			{
				return Color.white;
			}
			for (int i = 0; i < text.Length / 2; i++)
			{
				if (!byte.TryParse(text.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out components[i]))
				{
					return Color.white;
				}
			}
		}
		return new Color(components[0] / 255f, components[1] / 255f, components[2] / 255f, components[3] / 255f);
	}
}
