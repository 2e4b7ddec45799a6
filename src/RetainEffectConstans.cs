/*
 * Lists effect names that RemoveIfUnnecessary keeps in the asset pool. IsRetainEffect checks them
 * by exact, case-sensitive match.
 */
using System;

public class RetainEffectConstans
{
	public RetainEffectConstans() {
	}

	public readonly static string[] retainEffects = new string[]{"efyui_2061", "efyui_2062", "efyui_2063", "efyui_2064", "efyui_2065", "efyui_2066"};

	public static bool IsRetainEffect(string name) {
		if(Array.IndexOf(retainEffects, name) >= 0) {
			return true;
		}
		return false;
	}
}
