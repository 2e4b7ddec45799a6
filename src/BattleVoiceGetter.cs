/*
 * Looks up voice resource names in master data. NPC characters are resolved through their
 * character kind and monsters through their own record. A missing NPC or monster record gives an
 * empty string instead of a name.
 */
using Game.MasterEntities;

public class BattleVoiceGetter{
	public BattleVoiceGetter (){
	}

	public string GetCharacterVoiceResourceName(int masterID){

		MNpcCharacter mNpcCharacter = GetMNpcCharacter (masterID);
		if (mNpcCharacter != null) {
			int character_kind_id = mNpcCharacter.m_character_kind_id;
			// The kind ID from the NPC record keys characterKindHb, and the voice name is read
			// from the MCharacterKind stored there.
			return (Game.GlobalData.MasterData.characterKindHb [character_kind_id] as MCharacterKind).character_voice_resource_name;
		}
		return string.Empty;
	}

	public string GetSwordSkillVoiceResourceName(int masterID){

		MNpcCharacter mNpcCharacter = GetMNpcCharacter (masterID);
		if (mNpcCharacter != null) {
			int character_kind_id = mNpcCharacter.m_character_kind_id;
			return (Game.GlobalData.MasterData.characterKindHb [character_kind_id] as MCharacterKind).sword_skill_voice_resource_name;
		}
		return string.Empty;
	}
	
	public string GetMonsterVoiceResourceName(int masterID){
		
		Game.MasterEntities.MMonster mMonster = Game.GlobalData.MasterData.GetMMonster(masterID);
		if (mMonster != null){
			return mMonster.character_voice_resource_name;
		}
		return string.Empty;
	}

	public string GetMonsterSwordSkillVoiceResourceName(int masterID){
	
		Game.MasterEntities.MMonster mMonster = Game.GlobalData.MasterData.GetMMonster(masterID);
		if (mMonster != null){
			return mMonster.sword_skill_voice_resource_name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Both character-voice lookups share this master-data fetch; a null result makes them return
	/// an empty string.
	/// </summary>
	private MNpcCharacter GetMNpcCharacter(int masterID){
		Game.MasterEntities.MNpcCharacter mNpcCharacter = Game.GlobalData.MasterData.GetMNpcCharacter (masterID);
		return mNpcCharacter;
	}
}
