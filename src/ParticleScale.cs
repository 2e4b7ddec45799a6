using UnityEngine;

public class ParticleScale : MonoBehaviour
{
    // 基準のUI高さ
    public static float baseheight = 639f;

    /// <summary>
    /// Multiplies by 639 / activeHeight, e.g. activeHeight 1278 halves size, speed and gravity.
    /// Values change in place, so each re-enable scales again. Needs a "UI Root" object with
    /// UIRoot.
    /// </summary>
    void OnEnable()
    {
        GameObject uiroot = GameObject.Find("UI Root");
        UIRoot ui = uiroot.GetComponent<UIRoot>();

        ParticleSystem[] partsys = this.GetComponentsInChildren<ParticleSystem>();

        float deno = baseheight / ui.activeHeight;

        foreach (ParticleSystem ps in partsys)
        {
            ps.startSize *= deno;
            ps.startSpeed *= deno;
            ps.gravityModifier *= deno;
        }
    }
}
