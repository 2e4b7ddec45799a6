/*
 * Shared settings: player HP ceiling, party limits, friend request limits, recovery shop prices
 * and stamina campaign info.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class ConstantData
    {
        /// <summary>
        /// Compile-time constants, so they are not instance data and cannot be set from any
        /// response.
        /// </summary>
        public const int CoinExtensionConsumed = 50;

        public const int CoinHPRecoveryConsumed = 1;

        public int max_player_hp;

        public int party_leader_character_position;

        public int player_party_max;

        public int player_party_detail_max;

        public int friend_request_max_count_received;

        public int friend_request_max_count_send;

        public int friend_request_term;

        public MApRecoveryContinueShop m_ap_recovery_continue_shop;

        public StaminaCampaignInfo m_stamina_campaign_info;
    }
}
