/*
 * Collects comparers for equipment items, dishes and materials. Most order ascending by a single
 * key, masterId or position, returning 0 on ties. SortDishList ranks dishes by ingredient
 * availability, rarity and masterId, and also provides SortForProduce, which builds a new ordered
 * list by insertion instead of sorting in place.
 */
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Scene.Equipment
{
	//装備強化
	public class SortItemList : IComparer<BEEquipmentItem>
	{
		///装備を強化する際の素材ソートクラス

		public SortItemList ()
		{
		}

		public int Compare (BEEquipmentItem A, BEEquipmentItem B)
		{	
            // Ascending masterId; e.g. 10 comes before 25, and equal ids compare as 0.
            if (A.masterId < B.masterId)
            {
                return -1;
            }
            else if (A.masterId == B.masterId)
            {
                return 0;
            }
            else
            {
                return 1;
            }
		}
	}

	//簡易武器画面
	public class SortDishList : IComparer<BEDish>
	{
		///簡易武器画面からの武器を製作する際の材料ソートクラス 
		
		public SortDishList ()
		{
		}
		/// <summary>
		/// Inserts info before the first entry that should follow it (Compare returns 1); entries
		/// that compare equal are passed over, so an incoming dish lands after its equals and input
		/// order among ties is kept. E.g. with ranks [a, b, d] and info ranking between b and d, it
		/// goes in at index 2. Each insert scans the list, so a full sort is quadratic.
		/// </summary>
		private static void CheckAndInsert(List<BEDish> newList, SortDishList sorter, BEDish info)
		{
			for(int i = 0; i < newList.Count; i++)
			{
				BEDish item = newList[i];
				int result = sorter.Compare(item, info);
				if (result == 1)
				{
					newList.Insert(i, info);
					return;
				} 
				else if (result == 0) 
				{
					continue;
				}
			}
			newList.Add(info);
		}
		
		/// <summary>
		/// Returns a new list; the input list is not reordered.
		/// </summary>
		public static List<BEDish> SortForProduce(List<BEDish> list)
		{
			List<BEDish> newList = new List<BEDish>();
			SortDishList sorter = new SortDishList();
			foreach(BEDish object2Sort in list)
			{
				CheckAndInsert(newList, sorter, object2Sort);
			}
			return newList;
		}
		
		public int Compare (BEDish A, BEDish B)
		{
			// Dishes with enough ingredients score 1 and come first: A enough and B not gives -1.
			// On a tie, higher rarity wins (5 before 3), then lower masterId.
			int A2Number = A.checkIngredientsEnough() ? 1 : 0;
			int B2Number = B.checkIngredientsEnough() ? 1 : 0;
			
			if(B2Number > A2Number)
			{
				return 1;
			}
			else if(B2Number == A2Number)
			{
				
				if(A.rarity > B.rarity)
				{
					return -1;
				}
				else if(A.rarity < B.rarity)
				{
					return 1;
				}
				
				if(A.masterId < B.masterId)
				{
					return -1;
				}
				else if (A.masterId > B.masterId)
				{
					return 1;
				}
				
				return 0;
			}
			else
			{
				return -1;
			}
		}
	}
	
	//強化画面
	public class SortItemOrMateriaList : IComparer<BEEquipmentItemOrMaterial>
	{
		///強化する際の装備アイテム・強化素材一覧ソートクラス 
		
		public SortItemOrMateriaList ()
		{
		}
		public int Compare(BEEquipmentItemOrMaterial A, BEEquipmentItemOrMaterial B)
		{	
            // The remaining comparers here order ascending by position.
            if (A.position < B.position)
            {
                return -1;
            }
            else if (A.position == B.position)
            {
                return 0;
            }
            else
            {
                return 1;
            }
		}
	}
	
    public class SortBEEquipmentMaterialList : IComparer<BEEquipmentMaterial>
    {
        /// <summary>
        /// BEEquipmentMaterialリストのソートクラス
        /// </summary>
        public SortBEEquipmentMaterialList()
        {
        }
        public int Compare(BEEquipmentMaterial A, BEEquipmentMaterial B)
        {
            //初期表示は修得順

            if (A.position < B.position)
            {
                return -1;
            }
            else if (A.position == B.position)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
	
	public class SortPackageDish : IComparer<BEDish>
	{
		public SortPackageDish()
		{
		}
		
		public int Compare(BEDish A, BEDish B)
		{
            if (A.position < B.position)
            {
                return -1;
            }
            else if (A.position == B.position)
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
