using System;
using Game.GlobalData;

namespace Game.Util
{
	/// <summary>
	/// Converts between the server's timestamps (seconds since 1970-01-01, counted in device-local
	/// time like BEPlayerInfo does) and DateTime, and gives the server's current time.
	/// </summary>
	public class TimeStampController
	{
		private static DateTime StartTime()
		{
			return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		}

		/// <summary>
		/// The DateTime of a timestamp given as text, e.g. "1420070400".
		/// </summary>
		public static DateTime GetTime(string timeStamp)
		{
			long seconds = long.Parse(timeStamp);
			return StartTime().AddSeconds(seconds);
		}

		public static int ConvertDateTimeInt(DateTime time)
		{
			return (int)(time - StartTime()).TotalSeconds;
		}

		/// <summary>
		/// The device time corrected by the difference to the server measured at sign-in.
		/// </summary>
		public static int getServerNowTime()
		{
			return PlayerData.GetCurrentSeverTime();
		}
	}
}
