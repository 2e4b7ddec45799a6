/*
 * A rank position with its associated ranking value.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class PlayRanking
    {
        public int rank;

        public int rank_value;
    }
}
