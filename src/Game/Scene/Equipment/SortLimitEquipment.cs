/*
 * Orders equipment for the produce screen with rank-limited recipes last. SortForLimitProduce
 * looks up each item's recipe in the master data table, puts items with disp_order 0 in a limited
 * list ordered by SortEquipmentList's ForProduce sort, sorts the rest with Compare, and appends
 * the limited list after them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Scene.Equipment
{
	//ランク限定レシピの武器を優先表示用のソートクラス
	public class SortLimitEquipment:IComparer<BEEquipment>
	{
		//ソート処理

		private SortLimitEquipment()
		{
		}

		public static List<BEEquipment> SortForLimitProduce(List<BEEquipment> list)
		{
			List<BEEquipment> limitList = new List<BEEquipment>();
			List<BEEquipment> normalList = new List<BEEquipment>();
			SortLimitEquipment sorter = new SortLimitEquipment();

			//リストの内，ランクなしとランク限定に分離
			for(int i = 0; i < list.Count; i++)
			{
				MEquipmentReceipt receipt = (MEquipmentReceipt)GlobalData.MasterData.equipmentReceiptHb[list[i].receiptId];
				// Items whose recipe id has no master entry are left out of the result.
				if(receipt != null)
				{
					if(receipt.disp_order == 0)
					{
						limitList.Add(list[i]);
					}
					else
					{
						normalList.Add(list[i]);
					}
				}
			}
			limitList = SortEquipmentList.SortUnitListOf(limitList, SortType.ForProduce);
	

			normalList.Sort(sorter);
			normalList.AddRange(limitList);
			
			return normalList;
		}

		public int Compare(BEEquipment A, BEEquipment B)
		{
			MEquipmentReceipt mA = (MEquipmentReceipt)GlobalData.MasterData.equipmentReceiptHb[A.receiptId];
			MEquipmentReceipt mB =(MEquipmentReceipt)GlobalData.MasterData.equipmentReceiptHb[B.receiptId];

			// Higher disp_order comes first, e.g. 7 before 3; the constructor is private, so this
			// is reached only through SortForLimitProduce.
			if(mA.disp_order > mB.disp_order)
			{
				return -1;
			}
			else if(mA.disp_order == mB.disp_order)
			{
				return 0;
			} 
			else
			{
				return 1;
			}
		}
	}
}
