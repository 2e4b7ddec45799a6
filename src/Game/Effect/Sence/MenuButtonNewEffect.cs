/*
 * Plays a two-stage reveal on an NGUI sprite. Its width grows from 183 in steps of 150 until it
 * passes 820. Then a foot sprite fades in, and the linked MenuButtonNew's badge, background and
 * title follow the same alpha. Reset hides everything and binds the button, and StartRunning
 * activates the object and runs the sequence. On completion, StopRunning invokes stopCallBack.
 * While stopped, Update keeps copying the foot alpha onto the bound button.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Effect.Sence
{
    public class MenuButtonNewEffect : MonoBehaviour
    {
        public delegate void StopCallBackDel();
        /// <summary>
        /// Invoked from StopRunning only after the foot fade has reached full alpha and set
        /// isComplete.
        /// </summary>
        public StopCallBackDel stopCallBack;
        private bool _isRunning = false;
        UISprite _sprite;

        private int _speed = 150;

        private float _maxX = 820f;
        private int _currentX = 183;

        private float _footSpeed = 0.03f;
        private float _mainObjSpeed = 0.02f;
        private enum _step
        {
            ShowFrontAnim, ShowFootAnim,ShowMainAnim
        }
        private _step _currentStep = _step.ShowFrontAnim;

        public GameObject spriteFoot;
        private UISprite _uiSpriteFoot;

        private MenuButtonNew _mainObj;
        private float _mainObjCurA = 0f;

        private bool isComplete = false;
        // Use this for initialization
        void Awake()
        {
            _sprite = gameObject.GetComponent<UISprite>();
            _uiSpriteFoot = spriteFoot.GetComponent<UISprite>();

            // Starts the sprite at the initial width so it is collapsed before the first run.
            _sprite.SetDimensions(_currentX, _sprite.height);

            _uiSpriteFoot.alpha = 0f;
            isComplete = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (_isRunning)
            {
                switch (_currentStep)
                {
                    case _step.ShowFrontAnim:
                        // Trace: the widths shown are 183, 333, 483, 633 and 783. The next value,
                        // 933, exceeds 820, so the width snaps to 824 and the foot stage begins on
                        // that frame.
                        if (_currentX > _maxX)
                        {
                            spriteFoot.SetActive(true);
                            _sprite.SetDimensions(824, _sprite.height);
                            _currentStep = _step.ShowFootAnim;
                        }
                        else
                        {
                            _sprite.SetDimensions(_currentX, _sprite.height);
                            _currentX += _speed;
                        }

                        break;
                    case _step.ShowFootAnim:
                        // Alpha rises 0.03 per frame, so it takes about 34 frames to go from 0 to
                        // 1. The bound button's parts get the same value each frame.
                        if (_uiSpriteFoot.alpha < 1f)
                        {
                            _uiSpriteFoot.alpha += _footSpeed;
                            if (_mainObj != null)
                            {
                                SetMainObjAlpha(_uiSpriteFoot.alpha);
                            }
                        }
                        else
                        {
                            isComplete = true;
                            StopRunning();
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (_mainObj != null)
            {
                // Outside a run this keeps the bound button in step with the foot alpha; for
                // example, after Reset it stays at 0.
                SetMainObjAlpha(_uiSpriteFoot.alpha);
            }
        }

        public void Reset(MenuButtonNew obj)
        {
            StopRunning();
            _currentX = 183;
            this.gameObject.SetActive(false);
            spriteFoot.SetActive(false);
            if (_uiSpriteFoot != null)
            {
                _uiSpriteFoot.alpha = 0f;
            }
            _currentStep = _step.ShowFrontAnim;
            if (_sprite != null)
            {
                _sprite.SetDimensions(_currentX, _sprite.height);
            }
            // obj must be non-null, because SetMainObjAlpha below dereferences it without a check.
            this._mainObj = obj;
            _mainObjCurA = 0f;
            SetMainObjAlpha(_mainObjCurA);
        }
        private void SetMainObjAlpha(float a)
        {
            _mainObj.badge.alpha = a;
            _mainObj.backgroundSprite.alpha = a;
            _mainObj.titleLabel.alpha = a;
        }
        public void StartRunning()
        {
            this.gameObject.SetActive(true);
            _isRunning = true;
        }

        public void StopRunning()
        {
            _isRunning = false;
            if (isComplete && stopCallBack != null)
            {
                stopCallBack();
            }
        }
    }
}
