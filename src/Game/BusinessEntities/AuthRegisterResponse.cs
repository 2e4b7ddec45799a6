/*
 * Response subclass that adds a single device_id string to the payload.
 */
using Game.Api.Model;

namespace Game.BusinessEntities
{
	public class AuthRegisterResponse:Response
	{
		public string device_id;
		public AuthRegisterResponse ()
		{
		}
	}
}
