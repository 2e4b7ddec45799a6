/*
 * Forwards the OnClick message to Bgcliledelevent when a handler has been assigned.
 */
using UnityEngine;
using Game.Events;
using Game.Manager;
using Game.Api;
using Game.Scene.Common;
using Game.GlobalData;

public class SplashSkip : MonoBehaviour
{
    public delegate void Bgcliledel();
    public Bgcliledel Bgcliledelevent = null;
    void OnClick()
    {
        if (Bgcliledelevent != null)
        {
            Bgcliledelevent();
        }
    }
}
