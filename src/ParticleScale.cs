using UnityEngine;

public class ParticleScale : MonoBehaviour
{
    // 基準のUI高さ
    public static float baseheight = 639f;

    // 適用済みの倍率
    private float applied = 1f;

    /// <summary>
    /// Multiplies by 639 / activeHeight, e.g. activeHeight 1278 halves size, speed and gravity.
    /// Values change in place, relative to the factor already applied. Needs a "UI Root" object with
    /// UIRoot.
    /// </summary>
    void OnEnable()
    {
        GameObject uiroot = GameObject.Find("UI Root");
        UIRoot ui = uiroot.GetComponent<UIRoot>();

        ParticleSystem[] partsys = this.GetComponentsInChildren<ParticleSystem>();

        float target = baseheight / ui.activeHeight;
        float deno = target / applied;
        applied = target;

        foreach (ParticleSystem ps in partsys)
        {
            ps.startSize *= deno;
            ps.startSpeed *= deno;
            ps.gravityModifier *= deno;
        }
    }
}
