/*
 * Reply data from a free gacha draw: the resulting NPCs and proficiencies, bonus mail, balances,
 * unread count, gacha info and consumption entries.
 */
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;



namespace Game.BusinessEntities
{
	public class BELGaChaFreeRespon: Response
	{
		public List<PlayerNpcCharacter> result_npc;
		public List<PlayerNpcCharacterProficiency> result_npc_proficiency;
		public List<PlayerMail> result_bonus;
		public int friend_point;
		public int coin;
		public int mail_unread_count;
		public List<PlayerMail> player_mail;
		public List<BELGachaInfoEntity> gacha_info;
		public List<GachaConsume> consumes;
	}
}
