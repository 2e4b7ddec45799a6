using Game.GlobalData;
using Game.Manager;
using Game.MasterEntities;
using Xunit;

namespace Game.Tests
{
	public class MasterDataTests
	{
		[Fact]
		public void LoadMasterCsvDataFillsEveryTableItReads()
		{
			LoadManager.LoadMasterCSVData();

			Assert.True(MasterData.npcCharcterArrayHb.Count >= 2);
			Assert.True(MasterData.weaponArrayHb.Count >= 2);
			Assert.True(MasterData.questHb.Count >= 2);
			Assert.True(MasterData.monsterHb.Count >= 2);
			Assert.True(MasterData.dishReceiptHb.Count >= 2);
			Assert.NotEmpty(MasterData.itemEffectHb);
			Assert.NotEmpty(MasterData.effectInfoHb);
		}
	}
}
