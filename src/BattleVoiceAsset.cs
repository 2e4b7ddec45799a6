/*
 * Plays character voice cues through CRI Atom. Each cue sheet is registered once in a static list
 * shared by all instances, and Clear unregisters every sheet. The static criAtom is set in Start,
 * so Play and Clear depend on some instance having started first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleVoiceAsset : MonoBehaviour
{
    public string characterVoiceResourceName;
    public string swordSkillVoiceResourceName;
    private static CriAtom criAtom;
    private static List<string> cueSheetList = new List<string>();
    void Start()
    {
        criAtom = GameObject.Find("CRIWARE").GetComponent<CriAtom>();
    }

    public void Play(string cueName,string cueSheet)
    {
        if (!cueSheetList.Contains(cueSheet))
        {
            // The sheet's .acb and .awb file names are built from the sheet name itself.
            criAtom.AddCueSheetInternal(cueSheet,cueSheet + ".acb",cueSheet + ".awb",null);
            cueSheetList.Add(cueSheet);
        }
        
        CriAtomSource source = NGUITools.AddMissingComponent<CriAtomSource>(this.gameObject);
        source.cueSheet = cueSheet;
        source.cueName = cueName;
        
        // The voice setting is divided by 10 to get a volume, so a setting of 0 skips playback
        // entirely.
        float volume = Game.Scene.Common.Setting.getSetting(Game.Scene.Common.SettingType.VOICE) / 10f;
        if (volume > 0) {
            source.volume = volume;
            source.Play ();
        }
    }

    public static void Clear()
    {
        foreach (string cueSheet in cueSheetList) {
            criAtom.RemoveCueSheetInternal (cueSheet);
        }
        cueSheetList.Clear();
    }
}
