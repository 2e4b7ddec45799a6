using System.Collections.Generic;

/// <summary>
/// The effects the UI screens (outside the battle field) show, so their textures can be loaded
/// ahead and unloaded together.
/// </summary>
public class UIUseEffectFetch
{
	private static readonly string[] uiUseEffects = new string[] {
		"efyui_3005", "efyui_3006", "efyui_3007", "efyui_3008", "efyui_3009", "efyui_3011", "efyui_3012", "efyui_3013",
		"efyui_3015", "efyui_3016", "efyui_3017", "efyui_3018", "efyui_3019", "efyui_3020", "efyui_3021", "efyui_3022",
		"efyui_3023", "efyui_3024"
	};

	public List<string> GetUIUseEffectList()
	{
		return new List<string>(uiUseEffects);
	}
}
