using Game.Api.Model.PlayerSignIn;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
	/// <summary>
	/// Business entities for things the player does not own yet, such as a reward preview.
	/// </summary>
	public class BusinessEntityUtil
	{
		/// <summary>
		/// A level 1 character of the master NPC character id, without equipment, as it would join
		/// the player; id is 0 since no owned copy exists.
		/// </summary>
		public static BEPlayerCharacterInfo GetCharacter(int mNpcCharacterId)
		{
			MNpcCharacter master = Game.GlobalData.MasterData.GetMNpcCharacter(mNpcCharacterId);
			PlayerNpcCharacter npcCharacter = new PlayerNpcCharacter();
			npcCharacter.m_npc_character_id = mNpcCharacterId;
			npcCharacter._lv = 1;
			npcCharacter._max_lv = 1;
			npcCharacter._cost = master.cost;
			npcCharacter._hp = master.hp_min;
			npcCharacter._str = master.str_min;
			npcCharacter._vit = master.vit_min;
			npcCharacter._int = master.int_min;
			npcCharacter._men = master.men_min;
			npcCharacter.m_unit_skill_1_id = master.m_unit_skill_1_id;
			npcCharacter.m_unit_skill_2_id = master.m_unit_skill_2_id;
			npcCharacter.m_unit_skill_3_id = master.m_unit_skill_3_id;
			return BEPlayerCharacterInfo.CharacterInfoFromPlayerCharacter(npcCharacter, true);
		}
	}
}
