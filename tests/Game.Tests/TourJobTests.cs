using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guided tours after sign-up, each run from the home page's pointer through its pages by the
	/// player's taps on its overlay and on the copies it points at.
	/// </summary>
	[Collection("player")]
	public class TourJobTests
	{
		// The seed player's home page, its login bonus and notice closed.
		const string Opened = Session.Home + "wait 1\ntap UIContainer/coreContainer/loginCampaignPanel#clickHandle\nwait 1\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 2\n";

		const string Tour = "UIContainer/coreContainer/TutorialInventoy(Clone)";

		static string Next(int times)
		{
			return string.Concat(Enumerable.Repeat("tap " + Tour + "\nwait 1\n", times));
		}

		[Fact]
		public void InventoryTourMakesForgesAndRaisesAWeaponThenReturnsHome()
		{
			string shown = Session.Play(Opened + "show UIContainer/coreContainer/tutrialMyPage\ntap UIContainer/coreContainer/tutrialMyPage/tutorialInventryNormallBg#OnInventryClicked\nwait 3\n"
				+ "show " + Tour + "/SecondTutorialDlg/textLabel\n"
				// making: the produce button, the tour's weapon, its materials' page and the produce button, the result's OK
				+ Next(3) + "tap " + Tour + "/equipmentProduceBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentProduceItem_Clone\nwait 3\n" + Next(4)
				+ "tap " + Tour + "/btnProduceClone#OnBtnProduceClicked\nwait 6\ntap UIContainer/coreContainer/resultView/produceButton#OnOKButtonClicked\nwait 2\n"
				// forging: back to the inventory, the enhance button, the made weapon, the enhance button, the result's next
				+ "tap " + Tour + "\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentEnhanceBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipment_2(Clone)#ItemOnClicked\nwait 3\n"
				+ Next(3) + "tap " + Tour + "/btnEnhance(Clone)#OnBtnEnhanceClicked\nwait 3\ntap UIContainer/coreContainer/EquipmentImprovedResult#ClickedNext\nwait 3\n"
				// quality up: back to the inventory, its button, the weapon, the coin button, the result's next; the last pages
				+ Next(2) + "tap " + Tour + "\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentQualityUpBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipment_2(Clone)#ItemOnClicked\nwait 3\n"
				+ Next(4) + "tap " + Tour + "/btnNeedCoin(Clone)\nwait 5\nshow UIContainer/coreContainer/EquipmentImprovedResult/successLabel\ntap UIContainer/coreContainer/EquipmentImprovedResult#ClickedNext\nwait 3\n"
				+ Next(2) + "show " + Tour + "/SecondTutorialDlg/textLabel\ntap " + Tour + "\nwait 3\nshow " + Tour + "\nshow UIContainer/footer/mypageActiveBg",
				prepare: () => Session.Server.play_tutorials.item_clear = false);
			// The home page points at the footer's inventory tab, whose copy opens the inventory as the tab does.
			Assert.StartsWith("tutrialMyPage\n  tutorialInventryNormallBg\n    TutorialPointer\ntextLabel \"アイテム画面では持ち物を確認できます。\"\n", shown);
			Assert.Contains("successLabel \"GRADE UP!!\"", shown);
			Assert.Contains("textLabel \"それでは、冒険を楽しんでください。\"\nno active object at " + Tour + "\nmypageActiveBg sprite=footer_MyPageIcon_Active", shown);
			Assert.True(Session.Server.play_tutorials.item_clear);
			Assert.Contains(Session.Server.player_weapon, w => w.level == 2 && w.m_weapon_id != 1);
		}
	}
}
