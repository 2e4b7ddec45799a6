/*
 * Plays the game's audio through CRI Atom sources found by scene object name on every call, so the
 * objects named in each method must exist in the scene. Volumes come from the Setting values
 * divided by 10. A jingle halves the BGM volume and arms a CriMonitor on the jingle object, which
 * restores the BGM volume once the jingle reaches PlayEnd. The voice and sword-skill methods swap
 * a named cue sheet on the CRIWARE CriAtom before playing from it. The creator keeps no state of
 * its own.
 */
using UnityEngine;
using Game.Scene;
using Game.Scene.Common;

/// -----------------------------------------------
///AdxSource生成クラス
/// -----------------------------------------------
namespace Game.Scene.Common
{
/// -----------------------------------------------
/// AdxSourceのコンポーネント追加
/// -----------------------------------------------
public class CriAtomSourceCreator {

		public CriAtomSourceCreator(){
		
		}

		//AdxSource生成
		public void CreateBGM(string cueName){
				// Delegates with looping turned on.
				CreateBGM(cueName, true);
		}

		/// <summary>
		/// The current BGM is stopped before the new cue is assigned, so with a zero setting the
		/// old track ends and nothing replaces it.
		/// </summary>
		public void CreateBGM(string cueName, bool loop){
			CriAtomSource criAtomSource = GameObject.Find("BGM_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.cueSheet = "BGM"; 
			criAtomSource.Stop ();
			criAtomSource.cueName = cueName;
			criAtomSource.loop = loop;
			// For example, a setting of 7 gives volume 0.7, and the cue plays.
			if (Setting.getSetting (SettingType.BGM) / 10.0f > 0) {
				criAtomSource.volume = Setting.getSetting (SettingType.BGM) / 10.0f;
				criAtomSource.Play ();
			}
		}

	/// <summary>
	/// sw is passed straight to Pause on the BGM source.
	/// </summary>
	public void PauseBGM(bool sw){
			CriAtomSource criAtomSource = GameObject.Find ("BGM_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.cueSheet = "BGM";
			criAtomSource.Pause (sw);
		}

		public void StopBGM(){
			CriAtomSource criAtomSource = GameObject.Find("BGM_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.cueSheet = "BGM";
			criAtomSource.Stop ();
		}

		//押した瞬間になるBGM
		public void CreateJINGLE(string cueName){
			CreateJINGLE (cueName, true, true);
		}
		/// <summary>
		/// needResumBgm is stored on the jingle's CriMonitor: when true, the BGM returns to full
		/// setting volume after the jingle ends; when false, it stays ducked.
		/// </summary>
		public void CreateJINGLE(string cueName, bool loop, bool needResumBgm = true){
			CriAtomSource criAtomSource = GameObject.Find("JINGLE_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.cueSheet = "BGM"; 
			criAtomSource.cueName = cueName;
			criAtomSource.loop = loop;
			if (Setting.getSetting (SettingType.BGM) / 10.0f > 0) {
				criAtomSource.volume = Setting.getSetting (SettingType.BGM) / 10.0f;
				criAtomSource.Play ();
				// Ducks the BGM to half its setting volume, so a setting of 8 gives 0.4.
				ChangeBgmVolume (0.5f);
				// Requires a CriMonitor component on the JINGLE_Sound object.
				criAtomSource.GetComponent<CriMonitor> ().isPlaying = needResumBgm;
			}
		}

		public void StopJINGLE(){
			CriAtomSource criAtomSource = GameObject.Find("JINGLE_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.Stop ();
		}

		/// <summary>
		/// vol scales the setting-derived volume rather than setting an absolute level.
		/// </summary>
		public void ChangeBgmVolume(float vol){
		CriAtomSource criAtomSource = GameObject.Find("BGM_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.volume = (Setting.getSetting (SettingType.BGM) / 10.0f) * vol;
		}

		//AdxSourceでSE_Soundを生成
		public void CreateSE(string cueName){
				float volume = Setting.getSetting(SettingType.SE) / 10.0f;
				CreateSE(cueName, volume);
		}

		//AdxSourceでPitchded_SE_Soundを生成
		public void CreatePitchedSE(string cueName, float pitch){
			float volume = Setting.getSetting(SettingType.SE) / 10.0f;
			CreatePitchedSE(cueName, volume, pitch);
		}

		//AdxSourceでSE_Soundをloopを行うように生成
		public void CreateLoopSE(string cueName){
				float volume = Setting.getSetting(SettingType.SE) / 10.0f;
				CreateLoopSE(cueName, volume);
		}

		//AdxSourceでSE_Soundを生成
		public void CreateSE(string cueName, float volume){
			CriAtomSource criAtomSource = GameObject.Find("SE_Sound").GetComponent<CriAtomSource> ();
			criAtomSource.cueSheet = "SE";

			criAtomSource.cueName = cueName;
			criAtomSource.volume = volume;
			criAtomSource.Play ();

			if (volume == 0) {
				criAtomSource.Stop ();
			}
		}

	//AdxSourceでPitchded_SE_Soundを生成
	public void CreatePitchedSE(string cueName, float volume, float pitch){
		// Uses a separate source, so the pitch set here leaves SE_Sound untouched.
		CriAtomSource criAtomSource = GameObject.Find("SE_Pitched_Sound").GetComponent<CriAtomSource> ();
		criAtomSource.cueSheet = "SE";

		criAtomSource.cueName = cueName;
		criAtomSource.volume = volume;
		criAtomSource.pitch = pitch;
		criAtomSource.Play ();

		if (volume == 0) {
			criAtomSource.Stop ();
		}
	}

		//AdxSourceでloopを行うようにSE_Soundを生成
		public void CreateLoopSE(string cueName, float volume){

				CriAtomSource criAtomSource = GameObject.Find("SE_Loop_Sound").GetComponent<CriAtomSource> ();
				criAtomSource.cueSheet = "SE";

				criAtomSource.cueName = cueName;
				criAtomSource.volume = volume;
				// Keeps playing until StopLoopSE is called, unless volume is 0.
				criAtomSource.loop = true;
				criAtomSource.Play ();
				
				if (volume == 0) {
						criAtomSource.Stop ();
				}

		}

		public void StopLoopSE(){
				CriAtomSource criAtomSource = GameObject.Find("SE_Loop_Sound").GetComponent<CriAtomSource> ();
				criAtomSource.Stop ();	
		}

		/// <summary>
		/// When isPlay is false, the cue is started and stopped at once, which also silences
		/// whatever VO_Sound was playing.
		/// </summary>
		public void CreateLinkStartVO(string cueName, bool isPlay=true){

				float volume = Setting.getSetting(SettingType.VOICE) / 10.0f;

				CriAtomSource criAtomSource = GameObject.Find("VO_Sound").GetComponent<CriAtomSource> ();
				criAtomSource.cueSheet = "VO";
				
				criAtomSource.cueName = cueName;
				criAtomSource.volume = volume;
				criAtomSource.Play ();

				if(!isPlay){
						criAtomSource.Stop();
				}		
		}

		/// <summary>
		/// Replaces the VO_Sound cue sheet with cueSheet.acb and cueSheet.awb, plays cueName, and
		/// returns the source so callers can follow its status.
		/// </summary>
		public CriAtomSource CreateVoice(string cueName, string cueSheet){

		CriAtom criAtom = GameObject.Find ("CRIWARE").GetComponent<CriAtom> ();

		// Removal is attempted whenever any cue sheet is registered, not only VO_Sound.
		if (criAtom.cueSheets.Length > 0) {
			criAtom.RemoveCueSheetInternal ("VO_Sound");
		}

		//acbからデータを読み込み
		criAtom.AddCueSheetInternal("VO_Sound", cueSheet+".acb", cueSheet+".awb", null);

	
		CriAtomSource criAtomSource = GameObject.Find ("VO_Sound").GetComponent<CriAtomSource> ();
		//acbを読み込んだら、cueSheetにCriAtomで取得した名前をもう一度設定する
		criAtomSource.cueSheet = "VO_Sound";
		
		criAtomSource.cueName = cueName;//cueNameに読み込むsound名を設定
		float volume = Setting.getSetting(SettingType.VOICE) / 10.0f;
		if(volume > 0) {
			criAtomSource.volume = volume;
			criAtomSource.Play ();
		}		

		return criAtomSource;
		}	
	
	//キーを押した時の音
		public CriAtomSource CreateSwordSkillSound(string cueName){
		CriAtom criAtom = GameObject.Find ("CRIWARE").GetComponent<CriAtom> ();
		
		if (criAtom.cueSheets.Length > 0) {
			criAtom.RemoveCueSheetInternal ("Swordskill_Sound");
		}
		
		//acbからデータを読み込み
		criAtom.AddCueSheetInternal("Swordskill_Sound", "SwordSkill_" + cueName + ".acb", string.Empty, null);
				
		CriAtomSource criAtomSource = GameObject.Find ("SS_Sound").GetComponent<CriAtomSource> ();
		//acbを読み込んだら、cueSheetにCriAtomで取得した名前をもう一度設定する
		criAtomSource.cueSheet = "Swordskill_Sound";
	

		criAtomSource.cueName = "SE_" + cueName;//cueNameに読み込むsound名を設定

		float volume = Setting.getSetting(SettingType.SE) / 10.0f;
		if(volume > 0) {
			criAtomSource.volume = volume;
			criAtomSource.Play ();
		}

		return criAtomSource;
	}
}

/// -----------------------------------------------
///BGM制御用クラス
/// -----------------------------------------------
public class CriMonitor : MonoBehaviour {
	public bool isPlaying;

	void Update () {

		// The flag is cleared before the volume is restored, so the restore runs once per jingle.
		if( isPlaying && gameObject.GetComponent<CriAtomSource> ().status == CriAtomSource.Status.PlayEnd){
			isPlaying = false;
	
			// Undoes the halving applied in CreateJINGLE.
			new CriAtomSourceCreator().ChangeBgmVolume(1);
		}
	}
}
}
