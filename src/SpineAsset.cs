/*
 * Component holding a spine's assets, resource names and role flags; SpineParty reads
 * avatarResourceName to tell cached spines apart.
 */
using UnityEngine;

/// <summary>
/// Spine専用のAssetクラス
/// </summary>
public class SpineAsset : MonoBehaviour
{
    public TextAsset textAsset;
    public AtlasAsset atlasAsset;
    public string motionResourceName;
    public string avatarResourceName;
    public string weaponAvatarResourceName;
    public int attackDistanceType;
    public bool isHuman;
    public bool isEnemy;
    public bool isHeroOrFriend;
}
