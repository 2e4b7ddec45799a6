/*
 * One map image resource with its order number.
 */
namespace Game.Api.Model.PlayerSignIn
{
    public class MapResource
    {
        public int order_num;

        public string image_resource_name;
    }
}
