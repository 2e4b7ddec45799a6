/*
 * UI element code name, image name and first-display flag.
 */
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
    public class MyPageUiEntity
    {
        public string code_name;

        public string image_resource_name;

        public bool is_first_active_disp;
    }

}
