/*
 * Registers the BGM and SE cue sheets on the CRIWARE CriAtom at Start, only when BGM is not yet
 * registered and Data/sound/BGM.acb exists.
 */
using UnityEngine;

namespace Game.Scene.Common
{
public class CriWareInit : MonoBehaviour {

	// Use this for initialization
	void Start () {	
		CriAtom criAtom = GameObject.Find ("CRIWARE").GetComponent<CriAtom> ();
		
		if (criAtom.GetCueSheetInternal ("BGM") == null) {
			if(Game.Util.FileManage.Exists(Game.Util.FileManage.PathFormat("Data/sound/BGM.acb"))){				
				criAtom.AddCueSheetInternal("BGM", "BGM.acb", "BGM.awb", null);
				criAtom.AddCueSheetInternal("SE", "SE.acb", string.Empty, null);
				
			}
		}
	}
}
}
