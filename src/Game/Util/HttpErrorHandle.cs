using Game.Api;

namespace Game.Util
{
	/// <summary>
	/// Passes a failed request's status code (or error text) to the request's handler with the
	/// ERROR status; the handler decides what to show.
	/// </summary>
	public class HttpErrorHandle
	{
		public static void handleHttpError(string statusCode, APIs.HttpResponseHandler httpResponseHandler)
		{
			if (httpResponseHandler != null)
			{
				httpResponseHandler(statusCode, APIs.ERROR);
			}
		}
	}
}
