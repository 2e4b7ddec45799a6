/*
 * Drives one menu button. Awake takes the two line-effect components from the top and bottom line
 * sprites, and Start picks which of two backgrounds stays visible. Callers then set the title,
 * badge count, contact icon and panel depth. The animation methods forward to both effects and
 * skip any that is missing, so RestartAnim is a reset followed by a start.
 */
using UnityEngine;
using Game.Effect;
using Game.Effect.Sence;

namespace Game.Scene.Common
{
    public class MenuButtonNew : MonoBehaviour
    {
        public UILabel titleLabel;
        public UILabel badgeLabel;
        public UISprite badge;
        public UISprite contactIcon;
        public UISprite lineBottom;
        public UISprite lineTop;
        /// <summary>
        /// Both effect fields are overwritten in Awake from the line sprites, so values assigned in
        /// the inspector are not kept; a field is null when its line sprite has no such component.
        /// </summary>
        public MenuButtonNewEffect _bottomEffect = null;
        public MenuButtonNewEffect _topEffect = null;
        public UISprite backgroundSprite;
        public UISprite backgroundInventorySprite;
        [HideInInspector]
        public int helpCategoryId = 0;
        /// <summary>
        /// Read only in Start, so it must be set from code after creating the button and before its
        /// first frame.
        /// </summary>
        [HideInInspector]
        public bool hasSubButton = false;

        private void Awake()
        {
            _bottomEffect = this.lineBottom.GetComponent<Game.Effect.Sence.MenuButtonNewEffect>();
            _topEffect = this.lineTop.GetComponent<Game.Effect.Sence.MenuButtonNewEffect>();
        }
        // Use this for initialization
        void Start()
        {
            if(hasSubButton){
                backgroundSprite.gameObject.SetActive(false);
                // From here on backgroundSprite refers to the inventory background, so any later
                // use of the field targets that sprite.
                backgroundSprite = backgroundInventorySprite;
            }else{
                backgroundInventorySprite.gameObject.SetActive(false);
            }
        }
        public void setContactIcon()
        {
            contactIcon.gameObject.SetActive(true);
        }
        public void SetBadge(int badge)
        {
            this.badge.gameObject.SetActive(badge > 0);
            // Counts above 99 show as 99, e.g. 150 displays "99"; zero or a negative count hides
            // the badge sprite but still writes the number into the label.
            badgeLabel.text = (badge > 99) ? "99" : badge.ToString();
        }
        public void SetBtnTitle(string title)
        {
            titleLabel.text = title;
            titleLabel.MakePixelPerfect();
        }
        public void SetBtnDepth(int depth)
        {
            // Requires a UIPanel on the same GameObject, since the GetComponent result is used
            // without a null check.
            base.gameObject.GetComponent<UIPanel>().depth = depth;
        }
        public void RestartAnim()
        {
            this.ResetAnim();
            this.StartAnim();
        }
        public void ResetAnim()
        {
            if (this._bottomEffect != null)
            {
                this._bottomEffect.Reset(this);
            }
            if (this._topEffect != null)
            {
                this._topEffect.Reset(this);
            }
        }
        public void StartAnim()
        {
            if (this._bottomEffect != null)
            {
                this._bottomEffect.StartRunning();
            }
            if (this._topEffect != null)
            {
                this._topEffect.StartRunning();
            }
        }
        public void StopAnim()
        {
            if (this._bottomEffect != null)
            {
                this._bottomEffect.StopRunning();
            }
            if (this._topEffect != null)
            {
                this._topEffect.StopRunning();
            }
        }
    }
}
