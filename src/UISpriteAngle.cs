using UnityEngine;

public class UISpriteAngle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UISprite uisprite = GetComponent<UISprite>();

        // The fill is held just above zero so a tiny nonzero value stays visible, while exactly
        // zero stays empty.
        uisprite.fillDirection = UISprite.FillDirection.Radial45;
        if (uisprite.fillAmount > 0.0f && uisprite.fillAmount < 0.01f)
        {
            uisprite.fillAmount = 0.01f;
        }
    }
}
