/*
 * Campaign window with untyped start and end seconds.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class CampaignInfo
    {
        public object start_second;

        public object end_second;
    }
}
