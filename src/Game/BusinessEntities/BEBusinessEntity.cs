/*
 * Plain base record of ids, display text, rarity, success rate and creation time that BEEquipment
 * inherits.
 */
namespace Game.BusinessEntities
{
using GlobalData;
public class BEBusinessEntity
{
	public int id;
	public int masterId;
	public string name;
	public string description;
	public long createdTime;
	public int rarity;
	public float successRate;
	public int IDgetdetail;
} // BEBusinessEntity
}
