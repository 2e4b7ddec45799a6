/*
 * Assigns a transform's GameObject and all its descendants, depth-first, to the layer.
 */
using UnityEngine;

public static class BattleSceneUtil {

	public static void ChangeLayerRecursively( Transform tr, int layer )
	{
		tr.gameObject.layer = layer;
		foreach( Transform t in tr )
		{
			tr.gameObject.layer = layer;
			ChangeLayerRecursively( t, layer );
		}
	}

}
