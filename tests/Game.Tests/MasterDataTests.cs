using System.Collections;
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
	}
}
