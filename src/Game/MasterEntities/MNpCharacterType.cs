using System;

namespace Game.MasterEntities
{
using System;

/// <summary>
/// NPCキャラクタタイプマスタ
/// </summary>
[Serializable]
public class MNpCharacterType{

    public int ID;
    /** 区分名称 */
    public string name;
    /** 説明 */
    public string description;
}
}
