/*
 * Turns a player material record into a material entity by combining the owned amount and ids with
 * master material and rarity data.
 */
using Game.MasterEntities;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities 
{ 
	public class BEEquipmentMaterial : BEEquipmentItemOrMaterial
	{
		public BEEquipmentMaterial ()
		{
		}
		/// <summary>
		/// GetMastMaterial is called once for each field read. The price is the rarity's
		/// sell_price, and the image is copied as is, without the no_img fallback name. createdTime
		/// is set only when created_at has a value.
		/// </summary>
		public static BEEquipmentMaterial MaterialFromPlayerMaterial(PlayerMaterial m)
		{
			BEEquipmentMaterial material = new BEEquipmentMaterial();
			material.id = m.id;
			material.masterId = m.m_material_id;
			material.gainedNumber = m.amount;
			material.name = m.GetMastMaterial().name;
			material.description = m.GetMastMaterial().description;
            material.price = ((MMaterialRarity)GlobalData.MasterData.materialRarityHb[m.GetMastMaterial().m_material_rarity_id]).sell_price;
            material.rarity = ((MMaterialRarity)GlobalData.MasterData.materialRarityHb[m.GetMastMaterial().m_material_rarity_id]).rarity_num;
			material.image = m.GetMastMaterial().image_resource_name;
            if (m.created_at!= null)
            {
                material.createdTime =(int) m.created_at;
            } 
			return material;
		}
	}
}
