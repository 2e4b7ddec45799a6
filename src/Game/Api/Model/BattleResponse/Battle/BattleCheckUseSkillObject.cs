/*
 * Mutable holder bundling a skill check's percent, type name, player, skill and usePoint. The
 * effect ID list starts empty.
 */
using System.Collections.Generic;
using Game.GlobalData;
using Game.Manager;

using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleCheckUseSkillObject
	{
		public List<int> additionalEfectIdList = new List<int>();
		public double percent;
		public string typeName;
		public BattlePlayer battlePlayer;
		public BattleUnitSkill battleUnitSkill;
		public BattleSwordSkill battleSwordSkill;
		public int usePoint;
	}
}
