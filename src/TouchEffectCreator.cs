/*
 * Spawns a touch effect under this object when the primary button is pressed and released within
 * 0.5 s.
 */
using UnityEngine;

public class TouchEffectCreator : MonoBehaviour
{
    private GameObject dragEffect;
    private float deltaTime;

    // Update is called once per frame
    void Update()
    {

        if ( Input.GetMouseButtonDown( 0 ) )
        {
            deltaTime = 0;
        }

        deltaTime += Time.deltaTime;
        if ( Input.GetMouseButtonUp( 0 ) && deltaTime < 0.5f )
        {
            dragEffect = Game.Scene.Common.InstantiateUtil.InstantiateObject("TouchEffect", "effects/touch_effect", Vector3.zero, Vector3.one, gameObject.transform, false);
            dragEffect.layer = 13;
            // Offsets the touch from the screen centre and scales by orthographicSize. On a 1280
            // by 720 screen, a touch at (740, 460) with size 1 gives (100, 100, -500).
            Vector3 vector3 = new Vector3
                (
                    ( UICamera.lastTouchPosition.x - Screen.width / 2 ) * UICamera.currentCamera.orthographicSize,
                    ( UICamera.lastTouchPosition.y - Screen.height / 2 ) * UICamera.currentCamera.orthographicSize,
                    -500.0f
                );

            dragEffect.GetComponent<TouchEffect>().Show(vector3, gameObject.transform, true);
        }
    }
}
