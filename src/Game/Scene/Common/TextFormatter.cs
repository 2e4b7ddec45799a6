using System.Globalization;

namespace Game.Scene.Common
{
	/// <summary>
	/// Formats numbers, times and server texts for labels.
	/// </summary>
	public class TextFormatter
	{
		/// <summary>
		/// 1234567 gives "1,234,567".
		/// </summary>
		public static string CommaSeperatedNumberFromInt(int number)
		{
			return number.ToString("#,0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Minutes and seconds as "mm:ss", e.g. 5 and 7 give "05:07".
		/// </summary>
		public static string TimeFromSecondsAndMins(int minutes, int seconds)
		{
			return string.Format("{0:00}:{1:00}", minutes, seconds);
		}

		/// <summary>
		/// A dialog text from the server or master data with its written "\n" turned into line breaks.
		/// </summary>
		public static string ReplaceDlgText(string text)
		{
			if (text == null)
			{
				return string.Empty;
			}
			return text.Replace("\\n", "\n");
		}
	}
}
