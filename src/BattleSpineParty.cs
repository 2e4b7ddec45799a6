/*
 * Keeps a static registry of battle spine GameObjects keyed by party position. Init must run
 * before Add or Get. ChangeParent reparents every entry under a container that survives scene
 * loads and strips its battle-only components. Dispose empties the registry and destroys that
 * container.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSpineParty
{
	public static Dictionary<int, GameObject> battleSpineList;
	private static GameObject container;

	public static GameObject Get(int partyPosition) {
		return battleSpineList[partyPosition];
	}

	public static void Init() {
		battleSpineList = new Dictionary<int, GameObject>();
	}

	public static void Add(int partyPosition, GameObject go) {
		// Dictionary.Add throws if the position is already registered.
		battleSpineList.Add(partyPosition, go);
	}

	public static void ChangeParent() {
		container = GameObject.Find("BattleSpinePartyContainer");
		GameObject.DontDestroyOnLoad(container);

		foreach (GameObject go in battleSpineList.Values)
		{
			go.transform.parent = container.transform;
			go.GetComponent<SkeletonAnimation>().skeleton.A = 1.0f;
			go.GetComponent<SkeletonAnimation>().timeScale = 1.0f;
			// SetReadyAnimation is called before the component is destroyed; Destroy takes effect
			// only at the end of the frame.
			go.GetComponent<BattlePlayer>().SetReadyAnimation(true);
			GameObject.Destroy(go.GetComponent<BattlePlayer>());
			GameObject.Destroy(go.GetComponent<BattleVoiceAsset>());
			
			Transform unlimited_aura = go.transform.FindChild("unlimited_aura");
			if(unlimited_aura != null) {
				GameObject.Destroy(unlimited_aura.gameObject);
			}
			
			
		}
	}

	public static void Dispose() {
		battleSpineList.Clear();
		GameObject.Destroy(container);
	}
}
