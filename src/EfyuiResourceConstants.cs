/*
 * Shared divisors for scaled master values, and the prefix for effect shader names.
 */
using UnityEngine;


public class EfyuiResourceConstants
{
	public const int COLOR_ACCURACY = 100;
	public const int OFFSET_ACCURACY = 100;
	public const int SCALE_ACCURACY = 100;
	
	public const string SHADER_PREFIX = "Custom/Particles/";
}
