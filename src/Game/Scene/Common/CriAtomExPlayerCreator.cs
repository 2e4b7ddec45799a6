/*
 * Plays voice cues through one CriAtomExPlayer shared via a static instance, loading the matching
 * ACB/AWB pair from the streaming assets folder on each call.
 */
using UnityEngine;

namespace Game.Scene.Common
{
	public class CriAtomExPlayerCreator {

		private static CriAtomExPlayerCreator CRIATOMEXPLAYERCREATOR = new CriAtomExPlayerCreator();
		public static CriAtomExPlayerCreator GetInstance()
		{
			return CRIATOMEXPLAYERCREATOR;
		}
		private  CriAtomExPlayer criAtomExPlayer = new CriAtomExPlayer();
		
		public void Play(string acbName, string voName, bool isFullName = false)
		{
			// Files are VO_<acbName>_bat.acb/.awb. The cue name is acbName lowercased plus voName,
			// or voName lowercased when isFullName is set; for example, "Abc" plus "_01" gives
			// "abc_01".
			CriAtomExAcb acb = CriAtomExAcb.LoadAcbFile((CriFsBinder)null, CriWare.streamingAssetsPath + "/VO_" + acbName + "_bat.acb", CriWare.streamingAssetsPath + "/VO_" + acbName + "_bat.awb");
			if(!isFullName)
				criAtomExPlayer.SetCue(acb,  acbName.ToLower() + voName);
			else criAtomExPlayer.SetCue(acb,  voName.ToLower());
			criAtomExPlayer.Start();
		}
	}
}
