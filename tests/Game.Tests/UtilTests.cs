/*
 * Tests that master CSV tables parse into the expected lookups. Most tests build an in-memory CSV
 * whose first line is the column header. They pass it either to a processor directly or to
 * LoadManager.GetCsvDataHbs by table name. They then cast values from the non-generic IDictionary
 * results to entity types to check fields. The first test also reads the shipped receipt file
 * under the output Resources folder and checks the static MasterData tables, which persist between
 * tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Csv;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Manager;
using Game.MasterEntities;
using Game.Util;
using Game.Util.CSVFileProcessors;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Master table loading and parsing (LoadManager, the CSV processors) and the master entity
	/// lookups built on them.
	/// </summary>
	public class UtilTests
	{
		private static CachedCsvReader Reader(params string[] lines)
		{
			// Joins the rows with newlines and ends the text with one more, so the last row is
			// terminated like a row read from a file; every caller passes the header line first.
			return new CachedCsvReader(new StringReader(string.Join("\n", lines) + "\n"), true);
		}

		[Fact]
		public void BothLoadPathsFillTheBaseReceiptsThatSignInRebuildsFrom()
		{
			// The local path: sign-in rebuilds the live table from the base receipts.
			LoadManager.LoadMasterCSVData();
			// The local load leaves nine base receipts in the filtered table.
			Assert.Equal(9, MasterData.filterEquipmentReceiptHb.Count);
			// An empty limited-equipment dictionary adds nothing, so the rebuilt live table holds
			// exactly the nine base receipts.
			MasterData.FillLimitedEquipmentData(new Dictionary<int, BELimitedEquipment>());
			Assert.Equal(9, MasterData.equipmentReceiptHb.Count);
			Assert.Equal(500, ((MEquipmentReceipt)MasterData.equipmentReceiptHb[1]).price);

			// The bundle switch routes the same file to the same table.
			string csv = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "masterCsv", "equipment", "m_equipment_receipt.csv"));
			// Clearing the table first shows that GetCsvDataHbs refills it by itself rather than
			// the earlier load.
			MasterData.filterEquipmentReceiptHb = null;
			CachedCsvReader reader = new CachedCsvReader(new StringReader(csv), true);
			LoadManager.GetCsvDataHbs("m_equipment_receipt", reader);
			Assert.Equal(9, MasterData.filterEquipmentReceiptHb.Count);

			// A receipt with a start or end date is a limited one, left to the server.
			IDictionary parsed = EquipmentCsvProcessor.GetEquipmentReceiptHb(Reader(
				"ID,equipment_type,m_equipment_id,price,required_player_rank,start_at,end_at",
				"1,1,1,500,1,,",
				"2,1,2,900,3,2015-01-01 00:00:00,",
				"3,2,1,400,1,,2015-02-01 00:00:00"));
			// Row 2 has a start date and row 3 an end date, so only ID 1 survives; the keys are
			// copied into an ArrayList to compare as an object array.
			Assert.Equal(new object[] { 1 }, new ArrayList(parsed.Keys).ToArray());
		}

		[Fact]
		public void ArmorAndAccessoryAttachedEffectsListEveryMatchingRow()
		{
			string[] rows = {
				"ID,m_armor_id,name,description,m_attatched_effect_detail_id",
				"11,901,a,first,3",
				"12,902,b,other,4",
				"13,901,c,second,5" };
			// The same rows serve both tables because their columns match; ID 901 owns rows 11 and
			// 13, ID 902 owns row 12.
			LoadManager.GetCsvDataHbs("m_armor_attached_effect", Reader(rows));
			LoadManager.GetCsvDataHbs("m_accessory_attached_effect", Reader(rows));

			foreach (List<BattleAttachedEffect> effects in new[] { MArmorAttachedEffect.GetAttachedEffect(901), MAccessoryAttachedEffect.GetAttachedEffect(901) })
			{
				Assert.Equal(2, effects.Count);
				// Sorted by ID because the returned order is not what is being tested.
				effects.Sort((x, y) => x.ID.CompareTo(y.ID));
				Assert.Equal(11, effects[0].ID);
				Assert.Equal("first", effects[0].description);
				Assert.Equal(3, effects[0].m_attached_effect_detail_id);
				Assert.Equal(13, effects[1].ID);
				Assert.Equal(5, effects[1].m_attached_effect_detail_id);
			}
			// An ID with no rows yields null, not an empty list.
			Assert.Null(MArmorAttachedEffect.GetAttachedEffect(903));
			Assert.Null(MAccessoryAttachedEffect.GetAttachedEffect(903));
		}

		[Fact]
		public void LevelUpRatesGroupByEquipTypeAndLevel()
		{
			string[] rows = {
				"ID,equip_type,level,equip_levelup_rate,reinforce_price,material_required_amount_plus_num",
				"1,1,1,0.9,100,0",
				"2,1,1,0.8,110,0",
				"3,1,2,0.5,200,1",
				"4,2,1,0.7,150,0" };

			// Grouped by equip_type alone: type 1 collects rows 1, 2 and 3, type 2 only row 4.
			IDictionary byType = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateList1KeyHb(Reader(rows));
			Assert.Equal(3, ((List<MEquipmentLevelUpSuccessRate>)byType[1]).Count);
			Assert.Single((List<MEquipmentLevelUpSuccessRate>)byType[2]);

			IDictionary byTypeAndLevel = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateList2KeyHb(Reader(rows));
			// The outer level is keyed by int type, the inner level by level as a string, hence
			// the "1" and "2" keys.
			IDictionary type1 = (IDictionary)byTypeAndLevel[1];
			Assert.Equal(new[] { 1, 2 }, ((List<MEquipmentLevelUpSuccessRate>)type1["1"]).ConvertAll(r => r.ID).ToArray());
			Assert.Equal(200, ((List<MEquipmentLevelUpSuccessRate>)type1["2"])[0].reinforce_price);
			Assert.Equal(4, ((List<MEquipmentLevelUpSuccessRate>)((IDictionary)byTypeAndLevel[2])["1"])[0].ID);

			IDictionary byId = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateHb(Reader(rows));
			Assert.Equal(1, ((MEquipmentLevelUpSuccessRate)byId[3]).material_required_amount_plus_num);
		}

		[Fact]
		public void SwordSkillEffectRowsWithoutMotionTakeTheOneAbove()
		{
			// Row 1 has no row above it, so its motion stays empty.
			IDictionary effects = SwordSkillCsvProcessor.GetSwordSkillEffectHb(Reader(
				"ID,m_sword_skill_motion_resource_name,action_number,quake_id,is_motion_set,effect_angle,effect_position,flash_color,character_voice_resource_name",
				"1,,1,0,0,0,0,0,",
				"2,slash,1,0,1,0,0,0,",
				"3,,2,1,0,0,0,0,",
				"4,thrust,1,0,1,0,0,0,"));
			// Row 3 takes "slash" from row 2 but keeps its own action_number 2 and is_motion_set
			// false.
			Assert.Equal("", ((MSwordSkillEffect)effects[1]).m_sword_skill_motion_resource_name);
			Assert.Equal("slash", ((MSwordSkillEffect)effects[3]).m_sword_skill_motion_resource_name);
			Assert.Equal(2, ((MSwordSkillEffect)effects[3]).action_number);
			Assert.True(((MSwordSkillEffect)effects[2]).is_motion_set);
			Assert.False(((MSwordSkillEffect)effects[3]).is_motion_set);
			Assert.Equal("thrust", ((MSwordSkillEffect)effects[4]).m_sword_skill_motion_resource_name);
		}

		[Fact]
		public void LoadingTipsWithoutDatesAreAlwaysOpen()
		{
			IDictionary tips = CommonCsvProcessor.GetLoadingDes(Reader(
				"ID,view_category_id,disp_text,start_at,end_at,appearance",
				"1,1,always,,,10",
				"2,1,dated,2015/01/01 00:00:00,2015/01/02 00:00:00,5"));
			// Missing dates become 0 and int.MaxValue, so the window covers every time stamp.
			Assert.Equal(0, ((MLoad)tips[1]).start_at);
			Assert.Equal(int.MaxValue, ((MLoad)tips[1]).end_at);
			MLoad dated = (MLoad)tips[2];
			Assert.Equal(TimeStampController.ConvertDateTimeInt(new DateTime(2015, 1, 1)), dated.start_at);
			// The two dates are one day apart, and the difference of 86400 shows the stamps count
			// seconds.
			Assert.Equal(86400, dated.end_at - dated.start_at);
			Assert.Equal(5, dated.appearance);
		}

		[Fact]
		public void ProductsAreTheAndroidRowsKeyedByStoreId()
		{
			IDictionary products = ProductCsvProcessor.GetProductHb(Reader(
				"ID,product_id,platform,name,description,additional_paid_coin,additional_free_coin",
				"1,coin_a,android,A,d,100,",
				"2,coin_a,ios,A,d,100,5",
				"3,coin_b,android,B,d,300,30"));
			// The ios row is dropped, leaving the two android rows keyed by product_id.
			Assert.Equal(2, products.Count);
			MProduct b = (MProduct)products["coin_b"];
			Assert.Equal(3, b.ID);
			Assert.Equal(300, b.additional_paid_coin);
			Assert.Equal(30, b.additional_free_coin);
			// An empty additional_free_coin cell parses as 0.
			Assert.Equal(0, ((MProduct)products["coin_a"]).additional_free_coin);
		}
	}
}
