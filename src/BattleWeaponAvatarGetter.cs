/*
 * Resolves weapon model records from master data. Heroes go through the player's avatar type and a
 * weapon category; NPCs go through their character kind. Both lookups return null when the needed
 * master table is null, and the hero lookup also returns null for category 0.
 */
using Game.MasterEntities;

//武器のモデルを取得する処理
public class BattleWeaponAvatarGetter{
	private MHeroWeaponAvatar mWeaponAvatar;
	private MCharacterKind mCharacterKind;
	public BattleWeaponAvatarGetter (){
	}

	//英雄の武器のモデルを取る
	private MHeroWeaponAvatar GetHeroWeaponAvatar(int type,int weaponCategoryID){
		if (Game.GlobalData.MasterData.heroAvatarTypeHb == null){
			return null;
		}

		var avatarType = Game.GlobalData.MasterData.heroAvatarTypeHb[type] as MHeroAvatarType;
		if(weaponCategoryID != 0)
		{
			// The category selects a field by name through reflection. Category 3, for example,
			// reads weapon_category_3 from the avatar type, and that integer keys
			// heroWeaponAvatarHb.
			var weaponAvatarID = (int)avatarType.GetType().GetField("weapon_category_" + weaponCategoryID).GetValue(avatarType);
			var weaponAvatar = Game.GlobalData.MasterData.heroWeaponAvatarHb[weaponAvatarID] as MHeroWeaponAvatar;
			return weaponAvatar;
		}
		return null;
	}

	//ＮＰＣの武器のモデルを取る
	private MCharacterKind GetNPCWeaponAvatar(int masterID){

		if (Game.GlobalData.MasterData.npcCharcterArrayHb == null){
			return null;
		}
		// The NPC record supplies the character kind ID that keys characterKindHb.
		var characterKindID = Game.GlobalData.MasterData.GetMNpcCharacter (masterID).m_character_kind_id;
		mCharacterKind = Game.GlobalData.MasterData.characterKindHb[characterKindID] as MCharacterKind;
		return mCharacterKind;
	}

	//武器のモデルを取る
	public MCharacterKind GetWeaponNPCAvatar(bool isHero,int masterID){
		mCharacterKind = GetNPCWeaponAvatar(masterID);
	    return mCharacterKind;

	}

	public MHeroWeaponAvatar GetWeaponHeroAvatar(bool isHero,int weaponCategoryID = 1){

		// The hero's avatar type comes from the sign-in response.
		var heroAvatarTypeID = Game.GlobalData.PlayerData.playerSignInResponseData.hero_character.m_avatar_type_id;
		mWeaponAvatar = GetHeroWeaponAvatar(heroAvatarTypeID,weaponCategoryID);
		return mWeaponAvatar;
	}
}
