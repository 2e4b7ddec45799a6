/*
 * Sets up the battle cameras and the side device backgrounds for the current screen height.
 * SetBattleScreen replaces any existing background pair and scales the UI camera so that a
 * 1136-pixel reference height sets its orthographic size. It gives the main camera 1.2 times that
 * size and copies the UI size to the layer and uniswf cameras. LoadScreenSide only adds a
 * background pair on layer 9 and leaves the cameras unchanged.
 */
using UnityEngine;

using Game.Scene.Common;

public class BattleScreenManager : MonoBehaviour
{
    private static int IPHONE_5_HEIGHT = 1136;
    private static BattleScreenManager BATTLESCREENMANAGER = new BattleScreenManager ();
    private float ScreenRadio;

    public static BattleScreenManager GetInstance ()
    {
        return BATTLESCREENMANAGER;
    }

    public void Init ()
    {
        SetBattleScreen ();
    }

    public void SetBattleScreen ()
    {
        GameObject leftDeviceBg = GameObject.Find ("leftDeviceBg");
        Destroy (leftDeviceBg);
        GameObject rightDeviceBg = GameObject.Find ("rightDeviceBg");
        Destroy (rightDeviceBg);

        Camera.main.orthographic = true;
        Camera.main.orthographicSize = 1;

        GameObject uiCamera = GameObject.Find ("UICamera");
        Camera uiCameraObj = uiCamera.GetComponent<Camera> ();

        // Example: a Screen.height of 1136 gives 1 and 568 gives 2, so a shorter screen gets a
        // larger orthographic size.
        float ratio = (float)IPHONE_5_HEIGHT / Screen.height;
        uiCameraObj.orthographicSize = ratio;

        GameObject leftDeviceBgPrefab = InstantiateUtil.InstantiateObject ("leftDeviceBg", "prefab/DeviceBackground", new Vector3 (-383, 0, 0), Vector3.one, uiCamera.transform);
        leftDeviceBgPrefab.layer = 12;
        // The right half reuses the left prefab at the mirrored x and is turned 180 degrees about
        // z.
        GameObject rightDeviceBgPrefab = InstantiateUtil.InstantiateObject ("rightDeviceBg", "prefab/DeviceBackground", new Vector3 (383, 0, 0), Vector3.one, uiCamera.transform);
        rightDeviceBgPrefab.transform.localRotation = Quaternion.Euler (0, 0, 180);
        rightDeviceBgPrefab.layer = 12;

        Camera.main.orthographicSize = ratio * 1.2f;

        Camera uniswfCamera = GameObject.Find ("Uniswf Camera").GetComponent<Camera> ();
        // This is read back from the UI camera, so it equals ratio.
        float uiCameraObjSize = GameObject.Find ("UICamera").GetComponent<Camera> ().orthographicSize;
        GameObject.Find ("Layer Camera").GetComponent<Camera> ().orthographicSize = uiCameraObjSize;
        uniswfCamera.orthographicSize = uiCameraObjSize;

        Camera.main.depth = 0;
    }

    public void LoadScreenSide ()
    {
        GameObject uiCamera = GameObject.Find ("UICamera");
        GameObject leftDeviceBgPrefab = InstantiateUtil.InstantiateObject ("leftDeviceBg", "prefab/DeviceBackground", new Vector3 (-383, 0, 0), Vector3.one, uiCamera.transform);
        leftDeviceBgPrefab.layer = 9;
        GameObject rightDeviceBgPrefab = InstantiateUtil.InstantiateObject ("rightDeviceBg", "prefab/DeviceBackground", new Vector3 (383, 0, 0), Vector3.one, uiCamera.transform);
        rightDeviceBgPrefab.transform.localRotation = Quaternion.Euler (0, 0, 180);
        rightDeviceBgPrefab.layer = 9;
    }
}
