/*
 * Builds the asset descriptions needed to assemble one spine, always three in fixed order:
 * skeleton data, skeleton, weapon atlas.
 */
using System.Collections.Generic;
using Game.GlobalData;

public class SpineUnitListGetter
{
    /// <summary>
    /// リソースの名前の格納したリストの獲得
    /// </summary>
    /// <param name="spineResourceName"></param>
    /// <param name="isBattle"></param>
    /// <returns></returns>
    public List<SpineUnit> GetUnitList(SpineResourceName spineResourceName, bool isBattle)
    {
        // Each call returns a new list with new unit objects.
        List<SpineUnit> unitList = new List<SpineUnit>();
        SpineUnit spineUnit = null;
        
        spineUnit = GetSkeletonDataUnit(spineResourceName);
        unitList.Add(spineUnit);

        // Only the skeleton unit depends on isBattle.
        spineUnit = GetSkeletonUnit(spineResourceName, isBattle);
        unitList.Add(spineUnit);

        spineUnit = GetWeaponUnit(spineResourceName);
        unitList.Add(spineUnit);
        
        return unitList;
    }

    /// <summary>
    /// Skeleton DataのリソースからSpineUnitの作成
    /// </summary>
    /// <param name="spineResourceName"></param>
    /// <returns></returns>
    public SpineUnit GetSkeletonDataUnit(SpineResourceName spineResourceName)
    {
        // The character unit is keyed by the avatar resource name, so spines sharing an avatar get
        // identical units.
        return new SpineUnit { resourceName = spineResourceName.avatarResourceName, assetResourceName = "SkeletonData", resourceType = ResourceType.character};
    }

    /// <summary>
    /// SkeletonリソースからSpineUnitの作成
    /// </summary>
    /// <param name="spineResourceName"></param>
    /// <param name="isBattle"></param>
    /// <returns></returns>
    public SpineUnit GetSkeletonUnit(SpineResourceName spineResourceName, bool isBattle)
    {
        SpineUnit spineUnit = new SpineUnit();

        // In battle both names take the motion resource name, so a motion "X" gives resourceName
        // and assetResourceName "X". Outside battle both are the fixed "skeleton".
        if (isBattle)
        {
            spineUnit.assetResourceName = spineUnit.resourceName = spineResourceName.motionResourceName;
        }
        else {
            spineUnit.assetResourceName = spineUnit.resourceName = "skeleton";
        }
        spineUnit.resourceType = ResourceType.skeleton;

        return spineUnit;
    }

    /// <summary>
    /// Weaponリソースから、SpineUnitの作成
    /// </summary>
    /// <param name="spineResourceName"></param>
    /// <returns></returns>
    public SpineUnit GetWeaponUnit(SpineResourceName spineResourceName)
    {
        // The weapon unit depends only on weaponAvatarResourceName and ignores isBattle.
        return new SpineUnit { resourceName = spineResourceName.weaponAvatarResourceName, assetResourceName = "Atlas", resourceType = ResourceType.weapon };
    }
}
