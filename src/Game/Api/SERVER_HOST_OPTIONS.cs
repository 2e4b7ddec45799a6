/*
 * Holds three server base URL strings, the middle one taken from Constants.
 */
namespace Game.Api
{
	public class SERVER_HOST_OPTIONS
	{
		public static string[] SERVER_STRING = {
			"http://feature1.staging.example",
			Constants.SERVER_STRING,
			"http://develop.staging.example"
		};
	}
}
