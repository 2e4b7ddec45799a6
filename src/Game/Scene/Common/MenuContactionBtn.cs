/*
 * Sets up a menu button with an optional icon sprite, a title and a contact marker that starts
 * hidden.
 */
using UnityEngine;

namespace Game.Scene.Common
{
    public class MenuContactionBtn : MonoBehaviour
    {
        public UISprite iconImage;
        public UILabel titleLabel;
        public UISprite contactionImg;
        [HideInInspector]
        public int helpCategoryId = 0;

        // Use this for initialization
        void Start()
        {
        }

        public void ActivateContactIconImage()
        {
            contactionImg.gameObject.SetActive(true);
        }
        public void SetBtnImageAndTitle(string imagePath, string title)
        {
            // A null or empty name hides the icon instead of assigning a sprite.
            if (string.IsNullOrEmpty(imagePath) == false)
            {
                iconImage.spriteName = imagePath;
                iconImage.MakePixelPerfect();
            }
            else
            {
                iconImage.gameObject.SetActive(false);
            }
            titleLabel.text = title;
            // This clears the contact marker, so ActivateContactIconImage must be called after
            // this method to show it.
            contactionImg.gameObject.SetActive(false);
        }
        public void SetBtnImageDepth(int depth)
        {
            base.gameObject.GetComponent<UIPanel>().depth = depth;
        }
    }
}
