/*
 * Stores integer user settings in PlayerPrefs and applies side effects when one changes.
 * getSetting reads the stored value and falls back to a per-type default. UpdateSetting writes
 * only when the new value differs from that effective value, then calls UpdateStatus to adjust the
 * BGM or SE audio source. Keys come from getKeyByType, so any type it does not list shares one
 * fallback key.
 */
using System;
using UnityEngine;

namespace Game.Scene.Common
{
    public class Setting
    {
        /// <summary>
        /// Compares against the effective value, defaults included: if BGM was never saved,
        /// getSetting returns 3, so UpdateSetting(BGM, 3) writes nothing and the key stays absent.
        /// </summary>
        public static void UpdateSetting(SettingType type, int value)
        {
            //変更されていたら、再度、再生し直す。
            if (value != getSetting(type))
            {
                // This write happens before UpdateStatus because the audio branches read the
                // volume back through getSetting, not from value.
                PlayerPrefs.SetInt(getKeyByType(type), value);
                //各種設定の変更が有れば
                UpdateStatus(type, value);
            }
        }
        /// <summary>
        /// Only BGM and SE have effects; other types are just stored. Volume is the setting divided
        /// by 10, so a stored 3 gives 0.3.
        /// </summary>
        private static void UpdateStatus(SettingType type, int value)
        {
            switch (type)
            {
                case SettingType.BattleLog:
                    break;
                case SettingType.BGM:
                    CriAtomSource obj = GameObject.Find("BGM_Sound").GetComponent<CriAtomSource>();
                    if (obj == null)
                    {
                        return;
                    }
                    float bgmVolume = getSetting(SettingType.BGM) / 10.0f;
                    obj.volume = bgmVolume;
                    //音が途切れないために、再生中であれば、再度再生しない。
                    if (obj.status != CriAtomSource.Status.Playing)
                    {
                        obj.Play();
                    }

                    break;

                case SettingType.VOICE:
                    break;
                case SettingType.Notice:
                    break;
                case SettingType.SE:
                    CriAtomSource obj2 = GameObject.Find("SE_Sound").GetComponent<CriAtomSource>();
                    if (obj2 == null)
                    {
                        return;
                    }
                    float seVolume = getSetting(SettingType.SE) / 10.0f;
                    obj2.volume = seVolume;
                    //SEで0を指定したら、音を停止させる。
                    if (seVolume == 0.0f)
                    {
                        obj2.Stop();
                    }
                    else {
                        //音が途切れないために、再生中であれば、再度再生しない。
                        if (obj2.status != CriAtomSource.Status.Playing)
                        {
                            // The cue is set before Play, so the sample of the new SE level always
                            // uses this sound, whatever cue the source held before.
                            obj2.cueName = "SE_010040";
                            obj2.Play();
                        }
                    }
                    break;
                default://ここは通らない
                    break;
            }
        }
        /// <summary>
        /// Builds "Setting_" plus a per-type suffix. The BGM suffix is "GBM", not the enum name,
        /// and changing it would leave BGM values already saved under the old key. Types not listed
        /// all map to "Setting_0" and share one stored value.
        /// </summary>
        private static String getKeyByType(SettingType type)
        {
            String format = "Setting_{0}";
            String key = null;
            switch (type)
            {
                case SettingType.BattleLog:
                    key = String.Format(format, "BattleLog");
                    break;
                case SettingType.BGM:
                    key = String.Format(format, "GBM");
                    break;
                case SettingType.VOICE:
                    key = String.Format(format, "VOICE");
                    break;
                case SettingType.Notice:
                    key = String.Format(format, "Notice");
                    break;
                case SettingType.SE:
                    key = String.Format(format, "SE");
                    break;
                case SettingType.CharacterCheck:
                    key = String.Format(format, "CharacterCheck");
                    break;
                case SettingType.WeaponCheck:
                    key = String.Format(format, "WeaponCheck");
                    break;
                case SettingType.ArmorCheck:
                    key = String.Format(format, "ArmorCheck");
                    break;
                case SettingType.AccessoryCheck:
                    key = String.Format(format, "AccessoryCheck");
                    break;
                case SettingType.PushAccess:
                    key = String.Format(format, "PushAccess");
                    break;
                default:
                    key = String.Format(format, "0");
                    break;
            }
            return key;
        }
        /// <summary>
        /// These defaults apply when nothing is stored: BGM, VOICE and SE get 3, PushAccess gets 1,
        /// and every other type gets 0.
        /// </summary>
        private static int getDefaultValueByType(SettingType type)
        {
            switch (type)
            {
                case SettingType.BattleLog:
                    return 0;
                case SettingType.BGM:
                    return 3;
                case SettingType.VOICE:
                    return 3;
                case SettingType.Notice:
                    return 0;
                case SettingType.SE:
                    return 3;
                case SettingType.PushAccess:
                    return 1;
                default:
                    return 0;
            }
        }
        public static int getSetting(SettingType type)
        {
            // -1 means "not stored", so a stored -1 also reads back as the default.
            int result = PlayerPrefs.GetInt(getKeyByType(type), -1);
            if (result != -1)
            {
                return result;
            }
            else
            {
                return getDefaultValueByType(type);
            }
        }
    }
}
