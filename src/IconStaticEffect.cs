/*
 * Animates an icon sprite in bursts. After a 4-second wait it switches iconSprite through frames
 * named registone_anim0 plus 1 to 4, one every 0.1 s, then waits again.
 */
using UnityEngine;

public class IconStaticEffect : MonoBehaviour
{
    public UISprite iconSprite;

    private float _delayTime = 4;
    private float _currentTime = 4;

    private float _frameTime = 0.1f;

    private int _currentFrameFlg = 2;
    private string _spriteFrameCName = "registone_anim0";

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        _currentTime -= Time.deltaTime;
        if (_currentTime < 0)
        {
            _frameTime -= Time.deltaTime;
            if (_frameTime < 0.0f)
            {
                _frameTime = 0.1f;
                // After frame 4 the counter wraps to 0 and increments to 1, so frame 1 is held
                // through the next 4-second wait. The first burst starts at frame 3 because the
                // counter begins at 2.
                if (_currentFrameFlg == 4)
                {
                    _currentFrameFlg = 0;
                    _currentTime = _delayTime;
                }
                _currentFrameFlg++;
                iconSprite.spriteName = _spriteFrameCName + _currentFrameFlg.ToString();
            }

        }
        
    }

}
