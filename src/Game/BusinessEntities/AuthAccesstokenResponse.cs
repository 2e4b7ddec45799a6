/*
 * Response payload carrying an access token and its expiry value.
 */
using Game.Api.Model;
using LitJson;

namespace Game.BusinessEntities
{
	public class AuthAccesstokenResponse:Response
	{
		public string access_token;
		public int expires_in;
		public AuthAccesstokenResponse ()
		{
		}
	}
}
