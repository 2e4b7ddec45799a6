/*
 * Orders lists of BEEquipment for equipment screens. SortForProduce and SortUnitListOf build a new
 * list by passing each input item through CheckAndInsert, which asks Compare where the item
 * belongs; the input list is only read. Compare branches on the sortType given to the constructor.
 * Most modes put equipment that has a holder first, then order by one stat and break ties with
 * BaseCompareRule. Compare and BaseCompareRule only ever return -1 or 1, where -1 means the first
 * argument comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;

namespace Game.Scene.Equipment{
	public class SortEquipmentList:IComparer<BEEquipment>{
	
		/// <summary>
		/// Fixed for the sorter's lifetime; every Compare call branches on it.
		/// </summary>
		private SortType sortType;
	
		public SortEquipmentList(SortType sortType){
			this.sortType = sortType;
		}
		//生産画面用装備リスト並び替え
		public static List<BEEquipment> SortForProduce(List<BEEquipment> list){
			List<BEEquipment> newList = new List<BEEquipment>();
			SortEquipmentList sorter = new SortEquipmentList(SortType.ForProduce);
		
			foreach(BEEquipment info in list){
				CheckAndInsert(newList , sorter , info);
			}
			
			return newList;	
		}
		/// <summary>
		/// Same insertion pass as SortForProduce but with a caller-chosen mode; an empty input
		/// gives an empty list.
		/// </summary>
		public static List<BEEquipment> SortUnitListOf(List<BEEquipment> list ,SortType type){
			List<BEEquipment> newList = new List<BEEquipment>();
			SortEquipmentList sorter = new SortEquipmentList(type);
			
			foreach(BEEquipment info in list){
				CheckAndInsert(newList , sorter , info);
			}
			
			return newList;		
		}
	
		/// <summary>
		/// Walks newList front to back and puts info just before the first element that Compare
		/// ranks after it (result 1); if there is none, info goes to the end. Example in Level mode
		/// with equal holder states: for the list [lv10, lv5], inserting lv7 compares lv10 vs lv7 →
		/// -1, then lv5 vs lv7 → 1, so lv7 lands at index 1, giving [lv10, lv7, lv5]. Each insert
		/// costs up to one comparison per element already placed.
		/// </summary>
		private static void CheckAndInsert(List<BEEquipment> newList , SortEquipmentList sorter , BEEquipment info){
			for(int i = 0;i < newList.Count;i++){
				BEEquipment target = newList[i];	
				// The element already placed is passed as A, so a result of 1 means info belongs
				// ahead of it.
				int iresult = sorter.Compare(target , info);
				if(iresult == 1){
					newList.Insert(i , info);
					return;
				}else if(iresult == 0){//i == 0 , left and right are same position
					continue;//to add to last
				}
			}
		
			newList.Add(info);
		}
	
		//基本ルール         レア度は同じで武器種別は違って Lv が高い順 and 武器種別は武器の順番
		//				          武器の場合は品質が高い順、その後masterIDの低い順
		private int BaseCompareRule(BEEquipment A , BEEquipment B)
		{			
            // Tie-breaker for the holder-based modes: higher rarity first, then lower
            // weaponCategoryId, then higher lv. Weapons next compare quality.ID, higher first, and
            // all items end on lower masterId first. An equal masterId returns -1, so in
            // CheckAndInsert a full tie places the incoming item after the existing one.
            if (A.rarity > B.rarity)
            {
                return -1;
            }
            else if (A.rarity < B.rarity)
            {
                return 1;
            }
			if(A.weaponCategoryId < B.weaponCategoryId)
			{//武器種別は武器の順番
				return -1;
			}
			else if(A.weaponCategoryId > B.weaponCategoryId)
			{
				return 1;
			}

            if (A.lv > B.lv)
			{
				return -1;
			}
            else if (A.lv < B.lv)
			{
			 	return 1;
			}
			
			// Only A's type is checked, so the quality step runs whenever the first argument is a
			// weapon.
			if(A.type == EquipmentType.EquipmentWeapon)
			{
				if(A.quality.ID > B.quality.ID) {
					return -1;
				} else if(A.quality.ID < B.quality.ID) {
					return 1;
				}
				if(A.masterId > B.masterId)
				{
					return 1;	
				}
				else 
				{
				    return -1;	
				}
			}else{
				if(A.masterId > B.masterId)
				{
					return 1;	
				}
				else 
				{
				    return -1;	
				}
			}
		}

        // return -1 指定順
        // return 0  実は-1と同じだ
        // return 1 指定と逆順
        public int Compare(BEEquipment A, BEEquipment B)
        {
            switch (sortType)
            {
			case SortType.EquipmentQualityUpLv:
				// Equipment with a holder maps to 1 and sorts ahead of unheld equipment; this same
				// holder test opens every mode except ForProduce.
				int iA = (A.GetHolder() == null) ? 0 : 1;
				int iB = (B.GetHolder() == null) ? 0 : 1;
				
				if(iA == iB)
					{
						// Among items with the same holder state, a higher quality.ID comes first;
						// equal quality falls to BaseCompareRule.
						if(A.quality.ID > B.quality.ID)
						{
							return -1;
						}
						else if(A.quality.ID < B.quality.ID)
						{
							return 1;
						}
						else						
						{
							return BaseCompareRule(A , B);
						}
					}
					else
					{
						if(iA < iB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}

                case SortType.ForProduce:
                    // Event equipment comes first. When both have the same event flag, lower type
                    // values come first, weapons of the same type then order by lower
                    // weaponCategoryId, then higher rarity, then lower masterId. Example: two
                    // non-event weapons with categories 2 and 1 put 1 before 2 before rarity is
                    // looked at.
                    int isEvtA = (A.isEvent) ? 1 : 0;
                    int isEvtB = (B.isEvent) ? 1 : 0;
                    if (isEvtA > isEvtB)
                    {
                        return -1;
                    }
                    else if (isEvtA == isEvtB)
                    {
                        if (A.type > B.type)
                        {
                            return 1;
                        }
                        else if (A.type < B.type)
                        {
                            return -1;
                        }
                        else
                        {
                            if(A.type == EquipmentType.EquipmentWeapon)
                            {//武器は種別で優先順位でて渡せないから
                                if (A.weaponCategoryId > B.weaponCategoryId)
                                {
                                    return 1;
                                }
                                else if (A.weaponCategoryId < B.weaponCategoryId)
                                {
                                    return -1;
                                }                                
                            }
                            
                            if (A.rarity > B.rarity)
                            {
                                return -1;
                            }
                            else if (A.rarity < B.rarity)
                            {
                                return 1;
                            }
                            else
                            {
                                if (A.masterId > B.masterId)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when only B is an event item, so A goes after it.
                        return 1;
                    }
                case SortType.Level:

					int iLevelA = (A.GetHolder() == null) ? 0 : 1;
					int iLevelB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iLevelA == iLevelB)
					{
						// Higher lv first; an equal lv defers to BaseCompareRule, whose own lv
						// check then also ties.
						if(A.lv > B.lv)
						{
							return -1;
						}
						else if(A.lv == B.lv)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iLevelA < iLevelB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.Category:
					int iKindA = (A.GetHolder() == null) ? 0 : 1;
					int iKindB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iKindA == iKindB)
					{
						// Lower weaponCategoryId comes first, unlike the descending stat modes.
						if(A.weaponCategoryId > B.weaponCategoryId)
						{
							return 1;
						}
						else if(A.weaponCategoryId == B.weaponCategoryId)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return -1;
						}
					}
					else
					{
						if(iKindA < iKindB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.Rarity:
					int iRarityA = (A.GetHolder() == null) ? 0 : 1;
					int iRarityB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iRarityA == iRarityB)
					{
						if(A.rarity > B.rarity)
						{
							return -1;
						}
						else if(A.rarity == B.rarity)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iRarityA < iRarityB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                // SellPrice, Defense, Attack, Int, Men and GetTime share one shape over price,
                // vit, str, intl, men and createdTime: holder first, then the larger value first,
                // with ties going to BaseCompareRule.
                case SortType.SellPrice:
					int iSellPriceA = (A.GetHolder() == null) ? 0 : 1;
					int iSellPriceB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iSellPriceA == iSellPriceB)
					{
						if(A.price > B.price)
						{
							return -1;
						}
						else if(A.price == B.price)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iSellPriceA < iSellPriceB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.Defense:
					int iDefenseA = (A.GetHolder() == null) ? 0 : 1;
					int iDefenseB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iDefenseA == iDefenseB)
					{
						if(A.vit > B.vit)
						{
							return -1;
						}
						else if(A.vit == B.vit)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iDefenseA < iDefenseB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.Attack:
					int iAttackA = (A.GetHolder() == null) ? 0 : 1;
					int iAttackB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iAttackA == iAttackB)
					{
						if(A.str > B.str)
						{
							return -1;
						}
						else if(A.str == B.str)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iAttackA < iAttackB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.Int:
					int iIntA = (A.GetHolder() == null) ? 0 : 1;
					int iIntB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iIntA == iIntB)
					{
						if(A.intl > B.intl)
						{
							return -1;
						}
						else if(A.intl == B.intl)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iIntA < iIntB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}	
                case SortType.Men:
					int iMenA = (A.GetHolder() == null) ? 0 : 1;
					int iMenB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iMenA == iMenB)
					{
						if(A.men > B.men)
						{
							return -1;
						}
						else if(A.men == B.men)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iMenA < iMenB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.GetTime:
					int iTimeA = (A.GetHolder() == null) ? 0 : 1;
					int iTimeB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iTimeA == iTimeB)
					{
						if(A.createdTime > B.createdTime)
						{
							return -1;
						}
						else if(A.createdTime == B.createdTime)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iTimeA < iTimeB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
                case SortType.StoreUp:
					int iStorageA = (A.GetHolder() == null) ? 0 : 1;
					int iStorageB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iStorageA == iStorageB)
					{
						// A favorite sorts before a non-favorite; when both or neither are
						// favorites, BaseCompareRule decides.
						if(A.is_favorite && (! B.is_favorite))
						{
							return -1;
						}
						else if((A.is_favorite && B.is_favorite) || ((! A.is_favorite) && (! B.is_favorite)))						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return 1;
						}
					}
					else
					{
						if(iStorageA < iStorageB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}                    
                default:
					int iDefaultA = (A.GetHolder() == null) ? 0 : 1;
					int iDefaultB = (B.GetHolder() == null) ? 0 : 1;
					
					if(iDefaultA == iDefaultB)
					{
						// Modes not listed above sort by lv ascending, the reverse of Level mode:
						// lv 3 comes before lv 8 among items with the same holder state.
						if(A.lv > B.lv)
						{
							return 1;
						}
						else if(A.lv == B.lv)						
						{
							return BaseCompareRule(A , B);
						}
						else
						{
						 	return -1;
						}
					}
					else
					{
						if(iDefaultA < iDefaultB)
						{
							return 1;
						}
						else
						{//holder is none -> then end
							return -1;
						}
					}
			}            			
		}
	}
}
