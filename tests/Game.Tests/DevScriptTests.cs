using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The developer test scripts, each started by the player's first argument in a scene of its
	/// own against the server stand-in.
	/// </summary>
	[Collection("player")]
	public class DevScriptTests
	{
		[Fact]
		public void TestLoginRegistersGetsATokenChecksTheVersionAndDownloadsTheCsv()
		{
			Session.Play("wait 2", true, "TestLogin");
			Assert.Contains("registerResponse.device_id: ", Session.Log);
			Assert.Contains("accesstokenResponse.access_token received: True", Session.Log);
			Assert.Contains("not equal", Session.Log);
			Assert.Contains("Download finished", Session.Log);
			// on a registered device whose player was never created, the script starts all the same
			Session.Play("wait 2", false, "TestLogin", () => GameServer.State.devices[GameServer.State.seedDeviceId].signed_up = false);
			Assert.Contains("Download finished", Session.Log);
		}

		[Fact]
		public void TheServerDemoSignsInSendsTheMailReceiptAndStartsQuest1WhichANewInstallIsRefused()
		{
			Session.Play("wait 2\ntap TestHttpcorutineDemo#TestGET_BATTLE_JSON\nwait 2", false, "TestHttpcorutineDemo");
			Assert.Contains("/api/player/signin\" get request ok", Session.Log);
			Assert.Contains("/api/mail/receive\" post request success", Session.Log);
			// the demo's quest start gets quest 1's battle and prepares its monster
			Assert.Contains("/api/quest/start\" returned data:{\"battle\":{\"quest\":{\"ID\":1,", Session.Log);
			Assert.Contains("unit skill changes: 0", Session.Log);
			Assert.DoesNotContain("response.code:", Session.Log);
			Session.Play("wait 2", true, "TestHttpcorutineDemo");
			// a new install holds no access token: the server refuses its calls
			Assert.Contains("401 Unauthorized", Session.Log);
			Assert.DoesNotContain("/api/mail/receive\" post request success", Session.Log);
		}

		[Fact]
		public void SpineTestLoadsTheLoginMovieBundleRoundAfterRound()
		{
			Session.Play("wait 3", false, "SpineTest");
			Assert.True(Session.Log.Split("load loginMovie complete").Length > 3);
			Assert.DoesNotContain("UnLoadAssetBundle", Session.Log);
		}

		[Fact]
		public void TheCsvScriptsReadTheirTables()
		{
			Session.Play("wait 1", false, "testCSVs");
			Assert.Contains("MasterData.weaponArrayHb.Count: 13", Session.Log);
			Assert.Contains("key:1mWeaponRevolve.m_after_weapon_id:3", Session.Log);
			// The monster script reads the battle test JSON, whose reply code (none) it logs last but one.
			Session.Play("wait 1", false, "testCsvMonsterJson");
			Assert.Contains("Null\noops!", Session.Log);
			Assert.DoesNotContain("Exception", Session.Log);
		}

		[Fact]
		public void TheBattlePickerStartsTheChosenTestBattle()
		{
			string shown = Session.Play("wait 2\ntap TestBattleJsonPickerScript#clicked2\nwait 5\nshow UI Root/UIContainer/battlePanel/playerPanel/player0", false, "TestBattleJsonPickerScript");
			Assert.Contains("nameLabel \"ルーク\"", shown);
			Assert.Contains("hpLabel \"900/900\"", shown);
		}

		[Fact]
		public void TheWordAnimationScriptAnimatesItsLabel()
		{
			// The label's text goes to a label of each letter, which grows in, then comes back.
			string shown = Session.Play("wait 2\ntap TestWordAnimation#onClick\nshow TestWordAnimation\nwait 1\nshow TestWordAnimation", true, "TestWordAnimation");
			Assert.Contains("testLabel \"\"\n    New Game Object \"0\"", shown);
			Assert.Contains("TestWordAnimation\n  testLabel \"0\"\n", shown);
		}

		[Fact]
		public void ThePartyPageScriptSignsInAndShowsThePartyPageUnderTheHeader()
		{
			// The empty slot's tap plays its sound and opens the unit list.
			string shown = Session.Play("wait 4\nshow UIContainer\ntap UIContainer/coreContainer/PartyCompile/grid/scrollView/party0/PartyMemberContainer/PartyMember2\nwait 2\n"
				+ "show UIContainer/coreContainer/unitSelectList/bgOwnNum", false, "testSwk");
			Assert.Contains("lblLevel \"005\"", shown);
			Assert.Contains("PartyCompile", shown);
			Assert.Contains("costLabel \"31/100\"", shown);
			Assert.Contains("lblOwnNum \"6/50\"", shown);
		}
	}
}
