/*
 * Set tests on lists: ignoring order, whether two lists hold the same elements, and whether one
 * list's elements all appear in another.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GenericExt
{
	/// <summary>
	/// Only counts and membership are checked, so [a,a,b] against [a,b,b] returns true.
	/// </summary>
	public static bool  IsCombinated<T>(this List<T> list, List<T> compareList)
	{
		if(list.Count != compareList.Count) return false;
		
		foreach(T item in list)
		{
			if(!compareList.Contains(item)) return false;
		}
		
		return true;
	}

	/// <summary>
	/// True when every element of list appears in compareList, and list is no longer than it.
	/// </summary>
	public static bool IsElementOf<T>(this List<T> list, List<T> compareList)
	{
		if(list.Count > compareList.Count) return false;
		
		foreach(T item in list)
		{
			if(!compareList.Contains(item)) return false;
		}
		
		return true;
	}
}
