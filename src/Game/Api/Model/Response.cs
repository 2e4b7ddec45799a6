/*
 * Base class for API responses, carrying a code, reason text and an error flag.
 */
namespace Game.Api.Model
{
	public class Response
	{
		public static int CODE_SUCCESS = 1;
		public static int CODE_ERROR;
		public string code;
		public string reason;
		public bool is_error;
		
		public Response ()
		{
		}
	}
}
