/*
 * Holds a user ID, nickname, token, image URL, status and BGM flag.
 */
namespace Game.Api.Model
{
	public class TestResponse
	{
		public string userImageUrl;
		public int user_id;
		public string token;
		public string nick_name;
		public bool is_bgm_awared;
		public string status;
		
		public TestResponse ()
		{
		}
	}
}
