/*
 * Collects battle statistics: a kill count per monster id, plus the highest damage and the highest
 * chain seen.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model;

public class BattleDetailData
{	
	public Dictionary<string,int> killMonsters;
	public int maxDamage;
	public int maxChain;
	public BattleDetailData()
	{
		killMonsters = new Dictionary<string, int>();
	}
	/// <summary>
	/// The first kill of an id stores 1, and each later kill adds 1.
	/// </summary>
	public void AddToKillMonsters(string id)
	{
		if(killMonsters.ContainsKey(id))
		{
			killMonsters[id] +=1;
		}
		else
		{
			killMonsters.Add(id,1);
		}
	}
	
	
	/// <summary>
	/// Keeps a running maximum, so damage of zero or less never changes the starting value of 0.
	/// </summary>
	public void AddToDamage(int damage)
	{
		if(maxDamage < damage)
		{
			maxDamage = damage;
		}
	}
	public void AddToChain(int chain)
	{
		if(maxChain < chain)
		{
			maxChain = chain;
		}
	}
}
