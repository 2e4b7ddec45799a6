/*
 * Toggles the public switchCase flag once every 201 frames for other code to read.
 */
using UnityEngine;

namespace Game.Scene.Common {
	public class ListItemSwitchManager : MonoBehaviour {
		public bool switchCase;
		int time;

		void Update () {
			time ++;
			if (time > 200){
				time = 0;
                this.switchCase = !this.switchCase;
			}
		}
	}
}
