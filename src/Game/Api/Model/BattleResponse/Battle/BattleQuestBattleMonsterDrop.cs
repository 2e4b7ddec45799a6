/*
 * Drop entry from a quest battle monster: amount, item type, image and text fields, plus master,
 * element, rarity and reward level IDs.
 */
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleQuestBattleMonsterDrop
	{
		/** Amount */
		public int amount;

		public int quest_drop_item_type;

		public string image_resource_name;

		public bool is_new;

		public string name;

		/** クエストアイテムの説明 */
		public string description;

		/** ID */
		public int m_quest_battle_monster_drop_id;
		
		//以下是后NGUI添加
		
		/**monsterId（武器の場合プレゼントしたもの*/
		public int master_id;
		
		/**監視対象のMasterData内の属性id*/
		public int elemental_id;
		
		/**レアリティーnum*/
		public int rarity_num;
		
		/**エンチャント数*/
		public int reward_level;
	}
}
