/*
 * Menu entry with an icon sprite and a title label. It can also set the depth of its own UIPanel.
 */
using Game.Scene;
using UnityEngine;

namespace Game.Scene.Common
{
    public class MenuButton : MonoBehaviour
    {
        public UISprite iconImage;       
        public UILabel titleLabel;
        [HideInInspector]
        public int helpCategoryId;


		private void Start () {        
		}


        /// <summary>
        /// 设置按钮的图片，文本
        /// </summary>
        /// <param name="imagePath">Image.</param>
        /// <param name="title">Title.</param>
        public void SetBtnImageAndTitle(string imagePath, string title)
        {
            // An empty or null path hides the icon. Nothing here reactivates it, so a later
            // non-empty path sets the sprite on a hidden object.
            if (string.IsNullOrEmpty(imagePath))
            {
                iconImage.gameObject.SetActive(false);
            }
            else
            {
                iconImage.spriteName = imagePath;
                iconImage.MakePixelPerfect();
            }
            titleLabel.text = title;
        }

        public void SetBtnImageDepth(int depth)
        {
            // Needs a UIPanel on the same GameObject; without one, GetComponent returns null and
            // this line throws.
            gameObject.GetComponent<UIPanel>().depth = depth;
        }
    }
}
