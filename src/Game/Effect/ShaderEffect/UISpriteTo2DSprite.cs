/*
 * Renders a UI2DSprite through another shader by cloning it onto a child object. InitForGray
 * builds the child with a new material and copies size, depth, pivot, sprite and colour. It then
 * sets the original's size to 0 so only the copy shows. Update mirrors later depth and colour
 * changes. OnDestroy gives the original the copy's size back and destroys the child.
 */
using UnityEngine;

namespace Game.Effect.ShaderEffect
{
    public class UISpriteTo2DSprite :MonoBehaviour{

        private UI2DSprite _normalSprite;
        private Sprite _sprite;
        private GameObject _2dObject;
        private UI2DSprite _2dSprite;
        /// <summary>
        /// Shader name that callers can pass to InitForGray.
        /// </summary>
        public static string GrayShader = "Custom/Gray_Shader";

        void Awake()
        {

        }

        void Update()
        {
            // There is nothing to sync until InitForGray has run.
            if(_normalSprite == null){
                return;
            }
            if (_normalSprite.depth != _2dSprite.depth)
            {
                _2dSprite.depth = _normalSprite.depth;
            }
            if (_2dSprite.color != _normalSprite.color)
            {
                _2dSprite.color = _normalSprite.color;
            }
        }

        void OnDestroy()
        {
            if (_normalSprite != null)
            {
                _normalSprite.width = _2dSprite.width;
                _normalSprite.height = _2dSprite.height;
            }
            GameObject.Destroy(_2dObject);
        }

        public void InitForGray(string shaderName)
        {
            _2dObject = new GameObject();
            _normalSprite = this.gameObject.GetComponent<UI2DSprite>();
            _sprite = _normalSprite.sprite2D;
            _2dSprite = _2dObject.AddComponent<UI2DSprite>();
            Material mt = new Material(Shader.Find(shaderName));
            _2dSprite.material = mt;
            CopyData();
        }

        private void CopyData()
        {
            _2dSprite.depth = _normalSprite.depth;
            _2dSprite.height = _normalSprite.height;
            _2dSprite.width = _normalSprite.width;
            _2dSprite.pivot = _normalSprite.pivot;
            _2dSprite.sprite2D = _sprite;
            _2dSprite.color = _normalSprite.color;
            // Parenting with an identity local transform keeps the copy exactly over the original.
            _2dObject.transform.parent = this.transform;
            _2dObject.transform.localPosition = Vector3.zero;
            _2dObject.transform.localScale = Vector3.one;
            _2dObject.transform.localRotation = Quaternion.identity;
            // Zero size hides the original; OnDestroy restores it from the copy.
            _normalSprite.width = 0;
            _normalSprite.height = 0;
        }
    }
}
