/*
 * Orders lists of BEPlayerCharacterInfo units. SortUnitListOf builds a new list by inserting each
 * unit through CheckAndInsert, which places it before the first existing unit that Compare ranks
 * after it. Compare always puts units with a partyPosition other than -1 ahead of the rest, then
 * non-NPC units ahead of NPCs. Only then does it apply the mode chosen in the constructor, falling
 * back to BaseCompareRule on ties. Compare and BaseCompareRule return only -1 or 1, with -1
 * meaning the first argument comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;

namespace Game.Scene.Equipment{
	public class SortUnitList:IComparer<BEPlayerCharacterInfo>{
	
		private SortType sortType;
	
		/// <summary>
		/// The mode is fixed for the sorter's lifetime; Compare branches on it each call, after the
		/// party and NPC checks.
		/// </summary>
		public SortUnitList(SortType sortType){
			this.sortType = sortType;
		}
	
		/// <summary>
		/// The input list is only read; the result is a new list, which is empty for an empty
		/// input.
		/// </summary>
		public static List<BEPlayerCharacterInfo> SortUnitListOf(List<BEPlayerCharacterInfo> list ,SortType type){
			List<BEPlayerCharacterInfo> newList = new List<BEPlayerCharacterInfo>();
			SortUnitList sorter = new SortUnitList(type);
			
			foreach(BEPlayerCharacterInfo info in list){
				CheckAndInsert(newList , sorter , info);
			}
			
			return newList;		
		}
	
		/// <summary>
		/// Compare(existing, new) returning 1 means the new unit belongs before the existing one,
		/// so it is inserted there and the walk stops; otherwise it ends up at the end. Example in
		/// HP mode, for units with the same party and NPC status: [HP 900, HP 300] plus HP 500
		/// gives -1 and then 1, so 500 lands at index 1.
		/// </summary>
		private static void CheckAndInsert(List<BEPlayerCharacterInfo> newList , SortUnitList sorter , BEPlayerCharacterInfo info){
			for(int i = 0;i < newList.Count;i++){
				BEPlayerCharacterInfo target = newList[i];	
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
	
		//也用于属性        等级和ID是按顺序， 
		public int BaseCompareRule(BEPlayerCharacterInfo A , BEPlayerCharacterInfo B , bool needProperty = false)
		{			
            // Shared tie-breaker: higher rarity first, then higher currentLv, then lower masterId.
            // An equal masterId returns -1, so in CheckAndInsert a unit fully tied with one
            // already placed goes after it.
            if (A.rarity > B.rarity)
            {
                return -1;
            }
            else if (A.rarity < B.rarity)
            {
                return 1;
            }			
            if (A.currentLv > B.currentLv)
			{
				return -1;
			}
            else if (A.currentLv < B.currentLv)
			{
			 	return 1;
			}
            else if (A.masterId > B.masterId)
            {
                return 1;
            }
            else
            {
                return -1;                
            }
		}

        // return -1 指定順
        // return 0  实为-1　的値
        // return 1 与所定相反
        public int Compare(BEPlayerCharacterInfo A, BEPlayerCharacterInfo B)
        {
            // Units whose partyPosition is anything but -1 sort ahead of units at -1, in every
            // mode.
            int iPlayerA = (A.partyPosition == -1) ? 0 : 1;
            int iPlayerB = (B.partyPosition == -1) ? 0 : 1;            
            if (iPlayerA > iPlayerB)
            {
                return -1;
            }
            else if (iPlayerA < iPlayerB)
            {
                return 1;
            }
            
            
            // Non-NPC units map to 1 and go ahead of NPC units; this check also runs before the
            // mode is looked at.
            int iNpcA = (A.isNPC) ? 0 : 1;
            int iNpcB = (B.isNPC) ? 0 : 1;  
            if (iNpcA > iNpcB)
            {
                return -1;
                
            }
            else if (iNpcB > iNpcA)
            {
                return 1;
            }
            
            
		    switch(sortType)
		    {
                // HP, GetTime, Attack, Defense, SellPrice, Int and Men share one shape over GetHp,
                // createdTime, GetSTR, GetVIT, sellPrice, GetINT and GetMEN: the larger value
                // comes first, and ties go to BaseCompareRule.
                case SortType.HP:
                    if (A.GetHp() > B.GetHp())
                    {
                        return -1;
                    }
                    else if (A.GetHp() == B.GetHp())
                    { 
                        return BaseCompareRule(A , B);
                    }
                    else
                    {
                        return 1;
                    }
                case SortType.GetTime:
                    if (A.createdTime > B.createdTime)
                    {
                        return -1;
                    }
                    else if (A.createdTime == B.createdTime)
                    {
                        return BaseCompareRule(A , B);
                    }
                    else
                    {
                        return 1;
                    }
                case SortType.Worldview:
                     // Takes the first character of npcCharacterId's decimal text and puts lower
                     // digits first. For example, 3105 gives 3 and 210 gives 2, so 210 comes
                     // first; equal digits go to BaseCompareRule.
                     int iIDA = int.Parse(A.npcCharacterId.ToString().Substring(0 , 1));
                     int iIDB = int.Parse(B.npcCharacterId.ToString().Substring(0 , 1));
                    
                     if(iIDA > iIDB)
                     {
                         return 1;
                     }
                     else if(iIDA == iIDB)
                     {
                       return BaseCompareRule(A , B);   
                     }       
                     else
                     {
                        return -1;
                     }
                case SortType.Level:
                    // Higher currentLv first. Equal levels compare rarity descending, then
                    // elemental.ID descending, then lower masterId, so BaseCompareRule is not used
                    // in this mode.
                    if(A.currentLv > B.currentLv)
                    {
                        return -1;
                    }
                    if(A.currentLv == B.currentLv)
                    {
                        if(A.rarity > B.rarity)
                        {
                            return -1;
                        }
                        else if(A.rarity < B.rarity)
                        {
                            return 1;
                        }
                        else if(A.elemental.ID > B.elemental.ID)
                        {
                            return -1;
                        }
                        else if(A.elemental.ID < B.elemental.ID)
                        {
                            return 1;                        
                        }
                        else if(A.masterId > B.masterId)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;                        
                        }
                    }
                    else
                    {
                        return 1;
                    }

                case SortType.Attack:
					if(A.GetSTR() > B.GetSTR()) 
					{
						return -1;						
					}
					else if(A.GetSTR() == B.GetSTR()) 
					{
						int iAttack=BaseCompareRule(A , B);
						
						return iAttack;
					}
					else 
					{
						return 1;
					}
                case SortType.Defense:
                   if(A.GetVIT() > B.GetVIT())
                    {
                        return -1;                        
                    }
                    else if(A.GetVIT() == B.GetVIT())
                    {
                       return BaseCompareRule(A , B);   
                    }       
                    else
                    {
                        return 1;
                    }
                case SortType.Rarity:
                    // Higher rarity first, then higher currentLv. Equal levels then put the lower
                    // elemental.ID first, the opposite direction from Level mode, and finally the
                    // lower masterId.
                    if(A.rarity > B.rarity)
                    {
                        return -1;
                    }
                    else if(A.rarity == B.rarity)
                    {
                        if(A.currentLv > B.currentLv)
                        {
                            return -1;
                        }
                        else if(A.currentLv < B.currentLv)
                        {
                            return 1;
                        }
					    else if(A.elemental.ID > B.elemental.ID)
					    {
						    return 1;
					    }
					    else if(A.elemental.ID < B.elemental.ID)                		
					    {
						    return -1;
					    }
					    else
					    {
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
                    else
                    {
                        return 1;
                    }
                case SortType.GetExperience:
			
                    // Lower currentLv first; at an equal level, more currentExp comes first.
                    // Example: a lv 4 unit precedes a lv 9 unit, and two lv 4 units with exp 120
                    // and 80 are ordered 120, then 80.
                    if(A.currentLv > B.currentLv)
                    {
                        return 1;
                    }
                    else if(A.currentLv == B.currentLv)
                    {
                        if(A.currentExp >  B.currentExp)
                        {
                            return -1;
                        }
                        else if(A.currentExp < B.currentExp)                	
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
                        return -1;
                    }
                case SortType.SellPrice:
			
                    if(A.sellPrice > B.sellPrice)
                    {
                        return -1;
                    }
                    else if(A.sellPrice == B.sellPrice)                
                    {                        
                        return BaseCompareRule(A , B);                        
                    }       
                    else
                    {
                        return 1;
                    }
			
                case SortType.Int:
					   if(A.GetINT() > B.GetINT()) 
					   {
						   return -1;						
					   }
					   else if(A.GetINT() == B.GetINT()) 
					   {
						   return BaseCompareRule(A , B);
					   }
					   else 
					   {
						   return 1;
					   }				
                case SortType.Men:
					   if(A.GetMEN() > B.GetMEN()) 
					   {
						   return -1;						
					   }
					   else if(A.GetMEN() == B.GetMEN()) 
					   {
						   return BaseCompareRule(A , B);
					   }
					   else 
					   {
						   return 1;
					   }
                case SortType.Property:
					   // Lower elemental.ID first; equal elements go to BaseCompareRule.
					   if(A.elemental.ID > B.elemental.ID)
					   {
						   return 1;
					   }
					   else if(A.elemental.ID == B.elemental.ID)                		
					   {
						   return BaseCompareRule(A , B);
					   }
					   else
					   {
						   return -1;
					   }
                case SortType.WeaponCategory:
					// Lower weaponCategoryId first; within a category, higher rarity, then higher
					// currentLv, then lower masterId.
					if(A.weaponCategoryId > B.weaponCategoryId)
					{
						return 1;
					}
					else if(A.weaponCategoryId < B.weaponCategoryId)                		
					{
						return -1;
					}
					else
					{//same category ->rare -> level -> masterId
						   if(A.rarity > B.rarity)
						   {
						       return -1;
						   }
					    	else if(A.rarity < B.rarity)
						   {
						    	return 1;
					    	}
						   if(A.currentLv > B.currentLv)
						   {
						       return -1;
						   }
					    	else if(A.currentLv < B.currentLv)
						   {
						    	return 1;
					    	}
					else
					{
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
                case SortType.WeaponLevel:
					// Higher weaponCategoryLevel first, then higher rarity and currentLv; the
					// final BaseCompareRule call reaches its masterId step because rarity and
					// level already tie.
					int iWLevelA = A.weaponCategoryLevel;
					int iWLevelB = B.weaponCategoryLevel;
					
					if(iWLevelA > iWLevelB)
					{
						return -1;
					}
					else if(iWLevelA < iWLevelB)                		
					{
						return 1;
					}
					else
					{
						   if(A.rarity > B.rarity)
						   {
						       return -1;
						   }
					    	else if(A.rarity < B.rarity)
						   {
						    	return 1;
					    	}
						   if(A.currentLv > B.currentLv)
						   {
						       return -1;
						   }
					    	else if(A.currentLv < B.currentLv)
						   {
						    	return 1;
					    	}
						else
						{
							return BaseCompareRule(A , B);
						}
					}
                case SortType.Cost:
			
					// Higher cost first, then higher rarity and currentLv, then BaseCompareRule,
					// which ends on masterId as in WeaponLevel mode.
					int iLevelA = A.cost;
					int iLevelB = B.cost;
					
					if(iLevelA > iLevelB)
					{
						return -1;
					}
					else if(iLevelA < iLevelB)                		
					{
						return 1;
					}
						   if(A.rarity > B.rarity)
						   {
						       return -1;
						   }
					    	else if(A.rarity < B.rarity)
						   {
						    	return 1;
					    	}
						   if(A.currentLv > B.currentLv)
						   {
						       return -1;
						   }
					    	else if(A.currentLv < B.currentLv)
						   {
						    	return 1;
					    	}
					else
					{
						return BaseCompareRule(A , B);
					}
                default:

                    // Modes not handled above sort by currentLv ascending, the reverse of Level
                    // mode; ties go to BaseCompareRule.
                    if(A.currentLv > B.currentLv)
                    {
                        return 1;
                    }
                    else if(A.currentLv == B.currentLv)
                    {
                        return BaseCompareRule(A , B);
                    }       
                    else
                    {
                        return -1;
                    }
			}            			
		}
        
	}
}
