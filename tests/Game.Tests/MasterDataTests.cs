using System.Collections;
using System.Globalization;
using System.Reflection;
using Game.GlobalData;
using Game.Manager;
using Game.MasterEntities;
using Xunit;

namespace Game.Tests
{
	public class MasterDataTests
	{
		[Fact]
		public void EveryTableTheLocalLoadReadsHoldsItsRowsKeyedByTheirIds()
		{
			LoadManager.LoadMasterCSVData();

			// A processor that reads its CSV into an empty table leaves the screens that look rows up
			// with nothing; the tables only the download reads stay unset here, and the device's asset
			// version lists are no master tables.
			foreach (FieldInfo field in typeof(MasterData).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				IDictionary table = field.GetValue(null) as IDictionary;
				Assert.True(table == null || table.Count > 0 || field.Name.StartsWith("resFileVersionInfo"), field.Name + " is empty");
			}
			MUnitSkill skill = (MUnitSkill)MasterData.unitSkillHb[2];
			Assert.Equal("癒しの祈り", skill.name);
			Assert.Equal(2, skill.ID);
		}

		[Fact]
		public void DecimalRatesReadTheSameOnADeviceWhoseCultureWritesADecimalComma()
		{
			// As on a German device: "," separates decimals and "." groups thousands.
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			CultureInfo before = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = comma;
			try
			{
				LoadManager.LoadMasterCSVData();
			}
			finally
			{
				CultureInfo.CurrentCulture = before;
			}

			Assert.Equal(1.1, ((MBattleCombo)MasterData.battleComboHb[1]).damage_rate, 6);
			Assert.Equal(1.5f, ((MElemental)MasterData.elementalHb[1]).strong_effect_change_rate);
			Assert.Equal(0.1f, ((MSuccessRateUpItem)MasterData.successRateUpItemHb[1]).level_up_success_rate);
			Assert.Equal(1.1, ((MNpcCharacterRarity)MasterData.npcCharacterRarityHb[2]).sword_skill_power_rate, 6);
		}
	}
}
