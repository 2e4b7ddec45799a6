using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guided tours after sign-up, each followed from the home page's pointer to its last page
	/// by the player's commands, on the seed player with that tour not yet played.
	/// </summary>
	[Collection("player")]
	public class TourJobTests
	{
		// The seed player's home page, its login bonus and notice closed.
		const string Opened = Session.Home + "wait 1\ntap UIContainer/coreContainer/loginCampaignPanel#clickHandle\nwait 1\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 2\n";

		[Fact]
		public void UnitTourTrainsWithTheTutorialsUnitAndWeaponThenGoesHome()
		{
			const string tour = "UIContainer/coreContainer/TutorialUnit", tap = "tap " + tour + "/";
			string Next(int times)
			{
				return string.Concat(System.Linq.Enumerable.Repeat(tap + "TutorialBackground\nwait 3\n", times));
			}
			string shown = Session.Play(Opened + "show UIContainer/coreContainer/tutrialMyPage\ntap UIContainer/coreContainer/tutrialMyPage/tutorialUnitNormallBg#OnUnitClicked\nwait 3\n"
				// The explanation pages and their pictures, then the training: the unit top's button, the hero as base, the tutorial's unit as material.
				+ Next(1) + "show " + tour + "\n" + Next(4) + tap + "enhanceBtnClone\nwait 3\n" + Next(1) + tap + "enhanceBtnClone#ItemOnClicked\nwait 3\n" + Next(3)
				+ tap + "enhanceBtnClone#ClickedEnhanceBtn\nwait 3\n" + tap + "btnSellClone#OnBtnConfirmClicked\nwait 5\ntap UIContainer/coreContainer/unitEnhanceResult/continueBtn\nwait 3\n"
				+ "tap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 3\n"
				// The weapon training: the unit top's compose button, the hero, the tutorial's weapon.
				+ Next(3) + tap + "UnitTopComposeBtnClone\nwait 3\n" + Next(1) + tap + "enhanceBtnClone#ItemOnClicked\nwait 3\n" + Next(2) + tap + "enhanceBtnClone#ClickedEnhanceBtn\nwait 3\n"
				+ tap + "btnSellClone#OnBtnConfirmClicked\nwait 5\ntap UIContainer/coreContainer/unitComposeResult/continueBtn\nwait 3\n"
				+ Next(1) + "show " + tour + "/SecondTutorialDlg/textLabel\n" + Next(1) + "show " + tour + "\nshow UIContainer/coreContainer/mypageView/txt_name",
				prepare: () => Session.Server.play_tutorials.unit_clear = false);
			Assert.Contains("  tutorialUnitNormallBg\n    TutorialPointer\n", shown);
			Assert.Contains("TutorialUnit\n  CenterImg\n  CenterBackground\n", shown);
			Assert.Contains("textLabel \"" + Game.Language.LanguageJP.TutorialBattleStep_1250_Text + "\"\nno active object at " + tour + "\ntxt_name \"アルト\"", shown);
			// The training raised the hero a level, the weapon training its sword mastery; the tour is cleared.
			Assert.Equal(4, Session.Server.hero_character._lv);
			Assert.Equal(1, Session.Server.player_character_proficiency.Find(m => m.m_weapon_category_id == 1).use_num);
			Assert.True(Session.Server.play_tutorials.unit_clear);
		}
	}
}
