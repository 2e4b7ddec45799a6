/*
 * Three flags, for quest, item and unit tutorials.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class PlayTutorials
    {
        public bool quest_clear;

        public bool item_clear;

        public bool unit_clear;
    }
}
