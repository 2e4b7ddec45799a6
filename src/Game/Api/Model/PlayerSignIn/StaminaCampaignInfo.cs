/*
 * Campaign window and recovery seconds, all stored as untyped objects.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class StaminaCampaignInfo
    {
        public object need_recover_seconds;

        public object end_second;

        public object start_second;
    }
}
