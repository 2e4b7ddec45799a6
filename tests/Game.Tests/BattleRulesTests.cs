/*
 * Battle rules are checked by calling the battle's own classes directly, on units assembled as the
 * battle scene assembles them, with no scene running. One helper builds a unit on a fresh
 * GameObject with its Spine skeleton and a property object carrying its name and element 1.
 * Another builds an attached-effect detail row. The tests use these to cover the colour reset that
 * the private ClearList makes (reached by reflection), a buff replaced by a stronger one and its
 * countdown, the factory passing over an unknown category, the revive item, and the referee's turn
 * limit.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.Api.Model.BattleResponse.Param;
using UnityEngine;
using Xunit;

// The battle classes share static state (BattleDataManager.BATTLEDATAMANAGER, the effect manager,
// the referee's round) and the engine stand-in's object roots, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Battle rules run through the battle's own classes, on units built the way the battle scene
	/// builds them (a GameObject carrying the unit script and its Spine skeleton).
	/// </summary>
	public class BattleRulesTests
	{
		/// <summary>
		/// Every call makes a new GameObject, so two units with the same name are still separate
		/// objects. The panel is created only when Find returns null, so later calls reuse the
		/// first one.
		/// </summary>
		static T Unit<T>(string name) where T : BattlePlayer
		{
			if (GameObject.Find("battlePanel") == null)
			{
				// BattlePlayer.Awake looks the panel up by name.
				new GameObject("battlePanel").AddComponent<BattlePanel>();
			}
			GameObject go = new GameObject(name);
			T unit = go.AddComponent<T>();
			unit.skeletonAnimation = go.AddComponent<SkeletonAnimation>();
			unit.battlePropertyObject = new BattlePropertyObject();
			unit.battlePropertyObject.name = name;
			unit.battlePropertyObject.elementalID = 1;
			return unit;
		}

		/// <summary>
		/// Builds a detail with incidence rate 1. Its ID keeps its default, and the factory test
		/// sets IDs itself.
		/// </summary>
		static BattleMAttachedEffectDetail Detail(int category, double value, int turns)
		{
			BattleMAttachedEffectDetail detail = new BattleMAttachedEffectDetail();
			detail.m_attached_effect_category_id = category;
			detail.attached_effect_value = value;
			detail.attached_effect_incidence_rate = 1;
			detail.attached_effect_turn = turns;
			return detail;
		}

		[Fact]
		public void ClosingTheFightResetsTheColourOfEveryCleanedUnitDeadOnesIncluded()
		{
			BattleDataManager manager = new GameObject("BattleDataManager").AddComponent<BattleDataManager>();
			BattleDataManager.BATTLEDATAMANAGER = manager;
			BattleFriend alive = Unit<BattleFriend>("alive");
			BattleFriend poisoned = Unit<BattleFriend>("poisoned");
			BattleFriend paralysed = Unit<BattleFriend>("paralysed");
			poisoned.SetNormalColor(new Color(0f, 1f, 0f, 1f));
			paralysed.SetNormalColor(new Color(0.25f, 0.25f, 0.25f, 1f));
			manager.FriendsList = new List<BattlePlayer> { alive };
			manager.FriendsDeadList = new List<BattlePlayer> { poisoned, paralysed };

			// CloseBattleFighting clears the living friends, then the dead ones, through ClearList.
			BattleFighting fighting = (BattleFighting)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(BattleFighting));
			// GetUninitializedObject skips every constructor and field initialiser, so this
			// manager field is the only state the instance has when ClearList runs.
			typeof(BattleFighting).GetField("battleDataManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fighting, manager);
			MethodInfo clearList = typeof(BattleFighting).GetMethod("ClearList", BindingFlags.NonPublic | BindingFlags.Instance);
			// The living list is cleared first, then the dead list, in the same order
			// CloseBattleFighting uses.
			clearList.Invoke(fighting, new object[] { manager.FriendsList });
			clearList.Invoke(fighting, new object[] { manager.FriendsDeadList });

			foreach (BattlePlayer unit in new BattlePlayer[] { alive, poisoned, paralysed })
			{
				// Both the green tint and the grey tint set earlier must come back to white, with
				// every channel at 1.
				Assert.Equal(1f, unit.skeletonAnimation.skeleton.R);
				Assert.Equal(1f, unit.skeletonAnimation.skeleton.G);
				Assert.Equal(1f, unit.skeletonAnimation.skeleton.B);
			}
		}

		[Fact]
		public void AStrongerBuffOfTheSameCategoryReplacesTheWeakerAndKeepsItsTurns()
		{
			BattleFriend friend = Unit<BattleFriend>("buffed");
			DamageUpAdditionalEffect weak = new DamageUpAdditionalEffect();
			weak.CreateEffect(friend, friend, Detail(106, 0.1, 3), 0);
			Assert.Same(weak, Assert.Single(friend.additionalHelpfulEffectList));
			// The master count of 3 gets one extra turn, which the tick made on adding consumes.
			Assert.Equal(3, weak.remainCount());
			// Each round BattlePlayer.RunRoundAdditional ticks every effect of the unit once.
			weak.ExecuteForTurn();
			Assert.Equal(2, weak.remainCount());

			DamageUpAdditionalEffect strong = new DamageUpAdditionalEffect();
			strong.CreateEffect(friend, friend, Detail(106, 0.3, 5), 0);
			Assert.Same(strong, Assert.Single(friend.additionalHelpfulEffectList));
			// The stronger buff takes over the weak one's 2 remaining turns, not its own 5. Its
			// value of 0.3 applied to 100 gives 30.
			Assert.Equal(2, strong.remainCount());
			Assert.Equal(30, strong.CaculateDamageFromRate(100), 6);

			// The survivor runs out after the two turns it took over.
			strong.ExecuteForTurn();
			Assert.Equal(1, strong.remainCount());
			strong.ExecuteForTurn();
			// The second tick brings the count to 0, which removes the effect from the unit's
			// list.
			Assert.Empty(friend.additionalHelpfulEffectList);
		}

		[Fact]
		public void AnEffectOfACategoryWithNoClassIsSkippedAndTheNextOneStillApplies()
		{
			BattleFriend friend = Unit<BattleFriend>("skilled");
			BattleMAttachedEffectDetail unknown = Detail(109, 0.1, 3);
			unknown.ID = 1;
			BattleMAttachedEffectDetail damageUp = Detail(106, 0.2, 3);
			damageUp.ID = 2;
			// The factory looks details up through the global battle response, so that static data
			// is replaced here with one that holds both rows, keyed by ID.
			Game.GlobalData.BattleData.battleResponsData = new Game.GlobalData.BattleResponseData();
			Game.GlobalData.BattleData.battleResponsData.param = new Game.GlobalData.BattleParamData();
			BattleParam param = new BattleParam();
			param.m_attachedeffectdetail = new List<BattleMAttachedEffectDetail> { unknown, damageUp };
			Game.GlobalData.BattleData.battleResponsData.param.m_attachedeffectdetail_hb = param.GetMAttachedEffectDetailHb();

			// ID 1 has category 109, which has no effect class, so it is passed over. ID 2 has
			// category 106, which yields a DamageUpAdditionalEffect.
			AdditionalEffectFactory.createEffect(friend, friend, null, new List<int> { 1, 2 });

			Assert.IsType<DamageUpAdditionalEffect>(Assert.Single(friend.additionalHelpfulEffectList));
		}

		[Fact]
		public void AReviveItemIsForAFallenUnitAndLeavesALivingOneAsItIs()
		{
			BattleFriend fallen = Unit<BattleFriend>("fallen");
			fallen.playerStatus = PlayerStatus.Dead;
			BattleFriend living = Unit<BattleFriend>("living");
			living.battlePropertyObject.currentOfHp = 100;
			Game.Api.Model.BattleResponse.Player.BattleItem item = new Game.Api.Model.BattleResponse.Player.BattleItem();
			item.effect = new Game.Api.Model.BattleResponse.Player.BattleEffect();
			item.effect.is_revive = true;
			item.effect.revived_hp_rate = 0.5;

			// The item list offers it for the fallen unit; used on a living one it does nothing.
			Assert.True(BattleItemController.CheckItemCanUse(fallen, item));
			Assert.False(new ResurrectionMedicine().Calculation(living, item));
			Assert.Equal(100, living.battlePropertyObject.currentOfHp);
		}

		[Fact]
		public void TheTurnLimitEndsTheFightAsALoss()
		{
			if (GameObject.Find("LogPanel") == null)
			{
				new GameObject("LogPanel").AddComponent<LogPanel>();
			}
			BattleFightingReferee referee = new GameObject("referee").AddComponent<BattleFightingReferee>();
			List<int> results = new List<int>();
			referee.sendBattleFightingEnd += results.Add;
			// Starting at round 9 of 10, the first check moves the round to 10 and lets the fight
			// go on. The second check finds the limit reached, sends 0 to the end event, records
			// TURNOVER and leaves the round at 10.
			BattleFightingReferee.totalOfRound = 10;
			BattleFightingReferee.currentOfRound = 9;
			BattleEnemyDropManager.battleFailedStatus = 0;

			Assert.True(referee.CheckCurrentOfRoundForContinueFighting());
			Assert.Equal(10, BattleFightingReferee.currentOfRound);
			Assert.Empty(results);

			Assert.False(referee.CheckCurrentOfRoundForContinueFighting());
			Assert.Equal(10, BattleFightingReferee.currentOfRound);
			Assert.Equal(new[] { 0 }, results);
			Assert.Equal((int)BattleEnemyDropManager.BattleFailedStatus.TURNOVER, BattleEnemyDropManager.battleFailedStatus);
			// The static round is set back to 1 so that later tests do not start at the limit.
			BattleFightingReferee.currentOfRound = 1;
		}
	}
}
