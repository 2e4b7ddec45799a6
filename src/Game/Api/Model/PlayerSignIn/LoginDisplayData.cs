/*
 * Direction type with image and sound resource names.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class LoginDisplayData
    {
        public int direction_type;

        public string image_resource_name;

        public string sound_resource_name;
    }
}
