/*
 * Picks the Spine resources for a battle character from master data. Heroes get motion, weapon
 * avatar and attack distance from a weapon-category lookup, plus a separately supplied avatar
 * name. Other characters get avatar, motion and attack distance from a master-ID lookup, and an
 * empty weapon avatar name.
 */
using Game.GlobalData;
using Game.MasterEntities;

public class SpineResource
{
	private MHeroWeaponAvatar mWeaponAvatar;

	private MCharacterKind mCharacterKind;

	private SpineResourceName spineResourceName;

	private string heroAvatarResourceName;

	public SpineResourceName GetResourceName(bool isHero, int masterID, int weaponCategoryID, string hero_avatar_resource_name)
	{
		// Both lookups are cleared first, so a result from an earlier call on this instance cannot
		// carry into SetResourceName.
		this.mCharacterKind = null;
		this.mWeaponAvatar = null;
		BattleWeaponAvatarGetter battleWeaponAvatarGetter = new BattleWeaponAvatarGetter();
		if (isHero)
		{
			this.mWeaponAvatar = battleWeaponAvatarGetter.GetWeaponHeroAvatar(true, weaponCategoryID);
			this.heroAvatarResourceName = hero_avatar_resource_name;
		}
		else
		{
			this.mCharacterKind = battleWeaponAvatarGetter.GetWeaponNPCAvatar(false, masterID);
		}
		this.SetResourceName();
		return this.spineResourceName;
	}

	public SpineResourceName GetResourceName(bool isHero, int masterID, int weaponCategoryID, int mAvatarTypeId)
	{
		// Turns an avatar type ID into its name via master data, using an empty name when there is
		// no entry, then delegates to the string overload.
		MHeroAvatarType mHeroAvatarType = Game.GlobalData.MasterData.heroAvatarTypeHb[mAvatarTypeId] as MHeroAvatarType;
		string hero_avatar_resource_name = string.Empty;
		if (mHeroAvatarType != null)
		{
			hero_avatar_resource_name = mHeroAvatarType.name;
		}
		this.spineResourceName = this.GetResourceName(isHero, masterID, weaponCategoryID, hero_avatar_resource_name);
		return this.spineResourceName;
	}

	private void SetResourceName()
	{
		this.spineResourceName = new SpineResourceName();
		// NPC data wins. If neither lookup found anything, the result keeps null names, distance
		// type 0 and isHero false.
		if (this.mCharacterKind != null)
		{
			this.spineResourceName.avatarResourceName = this.mCharacterKind.avatar_resource_name;
			this.spineResourceName.motionResourceName = this.mCharacterKind.motion_resource_name;
			this.spineResourceName.attackDistanceType = this.mCharacterKind.attack_distance_type;
			this.spineResourceName.weaponAvatarResourceName = string.Empty;
		}
		else if (this.mWeaponAvatar != null)
		{
			this.spineResourceName.avatarResourceName = this.heroAvatarResourceName;
			this.spineResourceName.attackDistanceType = this.mWeaponAvatar.attack_distance_type;
			this.spineResourceName.motionResourceName = this.mWeaponAvatar.motion_resource_name;
			this.spineResourceName.weaponAvatarResourceName = this.mWeaponAvatar.weapon_avatar_resource_name;
		}
	}
}
