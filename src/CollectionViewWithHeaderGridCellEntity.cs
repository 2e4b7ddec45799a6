/*
 * Node of the header/cell tree: it holds a cell object, optional child nodes and an optional size
 * override, plus the header flag and offsets that the grid fills in during layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionViewWithHeaderGridCellEntity
{
	public GameObject cell;
	public List<CollectionViewWithHeaderGridCellEntity> subCellEntities;

	public bool isHeader = false;
	public float offset1;
	public float offset2;

	public float cellWidth;
	public float cellHeight;


	/// <summary>
	/// Flattens depth-first, each node before its children; a root with A(a1,a2) and B(b1) and
	/// addSelf false yields A, a1, a2, B, b1, and only the direct children get isHeader set.
	/// </summary>
	public List<CollectionViewWithHeaderGridCellEntity> GetSelfAndSubEntities(bool addSelf = true)
	{
		List<CollectionViewWithHeaderGridCellEntity> list = new List<CollectionViewWithHeaderGridCellEntity>();
		if(addSelf)
		{
			list.Add(this);
		}
		
		if(subCellEntities != null)
		{
			for(int i = 0; i < subCellEntities.Count; i++)
			{
				List<CollectionViewWithHeaderGridCellEntity> tmp = subCellEntities[i].GetSelfAndSubEntities();
				if(!addSelf)
				{
					subCellEntities[i].isHeader = true;
				}
				for(int j = 0; j < tmp.Count; j++)
				{
					list.Add(tmp[j]);
				}
			}
		}
		return list;	
	}		
}
