using UnityEngine;

public class UISpriteBothAngle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UISprite uisprite = GetComponent<UISprite>();

        // The fill direction is set again every frame, which overrides any other setting.
        uisprite.fillDirection = UISprite.FillDirection.RadialBoth45;
    }
}
