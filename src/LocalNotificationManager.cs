/*
 * Schedules and cancels Android local notifications by calling a Java SDKManager object, passing
 * the current Unity activity. Instance lazily creates one shared manager and runs Init once at
 * creation. SendMessage does nothing unless the PushAccess setting equals 1.
 */
using UnityEngine;

public class LocalNotificationManager
{
    private static LocalNotificationManager _instance;

    LocalNotificationManager()
    {
    }

    public static LocalNotificationManager Instance()
    {
        if (_instance == null)
        {
            _instance = new LocalNotificationManager();
            _instance.Init();
        }
        return _instance;
    }

    public void Init() { }

    public void SendMessage(string message, int second, int pushId = 0)
    {
        int isPush = Game.Scene.Common.Setting.getSetting(Game.Scene.Common.SettingType.PushAccess);
        if (isPush == 1)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject sdkManager = new AndroidJavaObject("com.sdk.sdkmanager.SDKManager");
            if (pushId == 0)
            {
                // Zero means no id was given, so a random id from 0 to 99999 is used, since the
                // int overload of Random.Range excludes its maximum.
                pushId = Random.Range(0, 100000);
            }
            sdkManager.Call("SendLocalMessage", message, currentActivity, second, pushId);
        }
    }

    public void CancelMessage(int pushId)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject sdkManager = new AndroidJavaObject("com.sdk.sdkmanager.SDKManager");
        // Unlike SendMessage, this makes no PushAccess check; pushId must match the id used when
        // the message was sent.
        sdkManager.Call("RemoveLocalMessage", currentActivity, pushId);
    }
}
