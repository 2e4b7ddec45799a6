/*
 * Runs a one-shot sprite dissolve on this object's material. Awake swaps in the Custom/Cus_Sprite
 * shader with _YAera at 1. Once StartRunning sets isRunning, each Update lowers _YAera and toggles
 * _ExColor between transparent and opaque black. When _YAera drops below zero, the original shader
 * is put back and the component destroys itself. Reset rebuilds the starting state so the effect
 * can be started again.
 */
using System;
using UnityEngine;

namespace Game.Effect.Mypage
{
    public class MypageCharacterEffect : MonoBehaviour
    {
        /// <summary>
        /// Shader the material had before Awake replaced it; it is restored when the dissolve
        /// finishes.
        /// </summary>
        private Shader org_shader;
        public float speed = 20f;

        public bool isRunning = false;

        private float _yAera = 1.0f;
        private float _yAeraParam = -1f;

        private float _lightCount = 0f;

        void Awake()
        {
            org_shader = gameObject.renderer.material.shader;
            gameObject.gameObject.renderer.material.shader = Shader.Find("Custom/Cus_Sprite");
            gameObject.renderer.material.SetFloat("_YAera", _yAera);
        }

        void Update()
        {

            if (isRunning)
            {
                // The step is fixedDeltaTime * speed / 10. With speed 20 and a fixed step of 0.02
                // that is 0.04 per Update, so _YAera goes from 1 to below 0 in about 26 updates.
                _yAera += _yAeraParam * Time.fixedDeltaTime / (10f / speed);
                _lightCount += Time.fixedDeltaTime/(10f/speed);

                if (_yAera < 0f)
                {
                    this.gameObject.renderer.material.shader = org_shader;
                    UnityEngine.Object.Destroy(this);
                }

                // _lightCount cycles through three bands. Below 0.2 the extra colour is
                // transparent, and from 0.2 to 0.5 it is opaque black. Past 0.5 the count returns
                // to 0 without setting a colour that update.
                if (_lightCount < 0.2f)
                {
                    this.gameObject.renderer.material.SetColor("_ExColor", new Color(0f, 0f, 0f, 0f));

                }
                else if (_lightCount <= 0.5f)
                {
                    this.gameObject.renderer.material.SetColor("_ExColor", new Color(0f, 0f, 0f, 1f));

                }
                else if (_lightCount > 0.5f)
                {
                    this._lightCount = 0f;
                }
                this.gameObject.renderer.material.SetFloat("_YAera", _yAera);
            }
        }
        public void Reset()
        {
            isRunning = false;
            this._yAera = 1.0f;
            this._yAeraParam = -1f;
            this._lightCount = 0f;
            gameObject.gameObject.renderer.material.shader = Shader.Find("Custom/Cus_Sprite");
            gameObject.renderer.material.SetFloat("_YAera", _yAera);
            this.gameObject.renderer.material.SetColor("_ExColor", new Color(0f, 0f, 0f, 1f));
        }
        public void StartRunning()
        {
            this.isRunning = true;
        }

        public void StopRunning()
        {
            this.isRunning = false;
        }
    }
}
