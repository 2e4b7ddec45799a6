/*
 * Battle-side name for HpInfo that adds no members of its own.
 */
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.BattleResponse.Battle;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleHpInfo : HpInfo
    {
    }
}
