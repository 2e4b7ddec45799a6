using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turn slots, where a null entry marks an empty slot.
/// </summary>
public class BattleOrderLogic
{
	/// <summary>
	/// 10 is only the capacity. The list starts empty, so inserts return -1 until entries are
	/// added.
	/// </summary>
	public List<BattlePlayer> playerAndEnemyList = new List<BattlePlayer>(10);
	
	/// <summary>
	/// Inserts the battle player.
	/// </summary>
	/// <returns>The battle player.</returns>
	/// <param name="battlePlayer">Battle player.</param>
	private int insertBattlePlayer(BattlePlayer battlePlayer, bool isRandomInsert)
	{
		// Returns the filled slot, or -1 when no slot is empty. The random mode picks uniformly
		// among the empty slots.
		int index = -1;
		if (isRandomInsert) index = getRandomIndexOfEmpty();
		else index = getIndexOfEmpty();
		if (index != -1) playerAndEnemyList[index] = battlePlayer;
		return index;
	}
	
	/// <summary>
	/// Gets the index of the random.
	/// </summary>
	/// <returns>The random index.</returns>
	private int getRandomIndexOfEmpty()
	{
		int index = -1;
		List<int> indexList = getEmptyList();
		
		if (indexList.Count > 0) 
		{
			// The int overload of Random.Range excludes the upper bound.
			int i = Random.Range(0, indexList.Count);
			index = indexList[i];
		}
		return index;
	}
	
	/// <summary>
	/// Gets the list of the empty.
	/// </summary>
	/// <returns>The empty list.</returns>
	private List<int> getEmptyList()
	{
		List<int> indexList = new List<int>();
		
		for (int i = 0; i < playerAndEnemyList.Count; i++)
		{
			if (playerAndEnemyList[i] == null)
			{
				indexList.Add(i);
			}
		}
		
		return indexList;
	}
	
	/// <summary>
	/// Gets the index of the empty.
	/// </summary>
	/// <returns>The index of the empty.</returns>
	private int getIndexOfEmpty()
	{
		for (int i = 0; i < playerAndEnemyList.Count; i++)
		{
			if (playerAndEnemyList[i] == null)
			{
				return i;
			}
		}
		return -1;
	}
}
