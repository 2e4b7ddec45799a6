
namespace Game.MasterEntities
{
    /// <summary>
    /// マスタ名		防具レアリティ
    /// </summary>
    public class MArmorRarity : MRarity
    { 
    }

}
