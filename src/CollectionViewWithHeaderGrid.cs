/*
 * Lays out a two-level list of cell entities in an NGUI grid: each top-level entity becomes a
 * header followed by its child cells, wrapped into rows. SetCellEntities must run first. It
 * flattens the tree, reparents every cell under the grid and returns the cell objects. Reposition
 * then walks the same flattened order to place them. Cells fill left to right and start a new row
 * when the row reaches maxWidth or the next item is a header, so headers normally open a fresh
 * row. While placing headers it writes each header's own y and the next header's y into the
 * entities, and the scrolling script reads these values to pin headers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionViewWithHeaderGrid : UIGrid
{
	/// <summary>
	/// When true and the first laid-out item is a header, Reposition moves placeHolder to that
	/// header's slot and sizes its UILabel to the header.
	/// </summary>
	public bool pinsHeader = false; 
	/// <summary>
	/// Row width limit in local units; Reposition resets it to 600 at the start of every call.
	/// </summary>
	float maxWidth ;
	/// <summary>
	/// Needs a UILabel component when pinsHeader is set and the first item is a header.
	/// </summary>
	public GameObject placeHolder;
	/// <summary>
	/// Top-level entities as passed to SetCellEntities; each is treated as a header, with its
	/// subCellEntities as the cells under it.
	/// </summary>
	List<CollectionViewWithHeaderGridCellEntity> cellEntities;

	public List<GameObject> SetCellEntities(List<CollectionViewWithHeaderGridCellEntity> list2)
	{
		cellEntities = list2;

		// A throwaway root holds the list so GetSelfAndSubEntities(false) can flatten it without
		// including the root, marking each top-level entity as a header on the way.
		CollectionViewWithHeaderGridCellEntity entity = new CollectionViewWithHeaderGridCellEntity();
		entity.subCellEntities = cellEntities;
		List<CollectionViewWithHeaderGridCellEntity> list = entity.GetSelfAndSubEntities(false);
		List<GameObject> resultList = new List<GameObject>();

		foreach(CollectionViewWithHeaderGridCellEntity e in list)
		{
			resultList.Add(e.cell);
			// Cells are reparented under the grid with unit scale and zero position; Reposition
			// places them later.
			e.cell.transform.parent = gameObject.transform;
			e.cell.transform.localScale = new Vector3(1, 1, 1);
			e.cell.transform.localPosition = new Vector3(0, 0, 0);
		} 
		return resultList;	
	}

	/// <summary>
	/// Flattened entities in layout order from the last Reposition, read by index alongside the
	/// cells being placed.
	/// </summary>
	List<CollectionViewWithHeaderGridCellEntity> preparedList;


	public override void Reposition ()
	{
		maxWidth = 600;
		
        // In play mode, before NGUI has initialised the grid, the layout is only flagged through
        // mReposition and done later.
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) {
            mReposition = true;
            return;
        }

        if (!mInitDone) Init();
        mReposition = false;
        Transform myTrans = transform;
        int x = 0;
        int maxX = 0;
        int y = 0;
        float currentRow = 0;
        if (sorting != Sorting.None || sorted) {

            BetterList<Transform> ts = new BetterList<Transform>(); 

			List<CollectionViewWithHeaderGridCellEntity> preparedList1 = new CollectionViewWithHeaderGridCellEntity() {subCellEntities = cellEntities}.GetSelfAndSubEntities(false);
			preparedList = new List<CollectionViewWithHeaderGridCellEntity>();

            // Cells whose transform is missing, or whose object is inactive while hideInactive is
            // set, are dropped from both ts and preparedList.
            for (int i = 0; i < preparedList1.Count; ++i) {

                Transform t = preparedList1[i].cell.transform;
                if (t) {
                    if (!hideInactive || NGUITools.GetActive(t.gameObject))
					{
                        ts.Add(t);
						preparedList.Add(preparedList1[i]);
                   }
                }
            }

            if (sorting == Sorting.Alphabetic) 
				ts.Sort(SortByName);
            else if (sorting == Sorting.Horizontal) 
				ts.Sort(SortHorizontal);
            else if (sorting == Sorting.Vertical) 
				ts.Sort(SortVertical);
            else Sort(ts);

			CollectionViewWithHeaderGridCellEntity prev = null;

            // Reposition all transforms
            for (int i = 0, imax = ts.size; i < imax; ++i) {
                Transform t = ts[i];
				// An entity's own width or height wins when positive; 0 falls back to the grid's
				// cellWidth/cellHeight.
				float tmpCellWidth = preparedList[i].cellWidth > 0 ? preparedList[i].cellWidth : cellWidth;
				float tmpCellHeight = preparedList[i].cellHeight > 0 ? preparedList[i].cellHeight : cellHeight;

				if (!NGUITools.GetActive(t.gameObject) && hideInactive) {
                    continue;
                }

				float depth = t.localPosition.z;
                // x counts columns and currentRow is the running y, which only decreases as rows
                // are added; z is kept.
                Vector3 pos1 = new Vector3(tmpCellWidth * x, currentRow, depth);

				// Each header stores its own y in offset1 and hands the same y to the previous
				// header as offset2, so offset2 marks where the next section begins; the last
				// header's offset2 is not written here.
				if (preparedList[i].isHeader) {
					preparedList[i].offset1 = pos1.y;
					if(prev != null) prev.offset2 = pos1.y;
					prev = preparedList[i];
				}

				// prev is non-null at i == 0 only when the first item is a header, so the
				// placeholder is set only in that case.
				if(i == 0 &&  pinsHeader == true && prev != null){
					placeHolder.transform.localPosition = pos1;
					placeHolder.GetComponent<UILabel>().SetDimensions((int)prev.cellWidth, (int)prev.cellHeight);
				}

				if (animateSmoothly && Application.isPlaying) {
                    // With animateSmoothly in play mode, the cell springs to its slot instead of
                    // jumping there.
                    SpringPosition.Begin(t.gameObject, pos1, 15f).updateScrollView = true;
                } else t.localPosition = pos1;

                maxX = Mathf.Max(maxX, x);

				x++;

				bool next = false;
				if(i + 1 < preparedList.Count){
					next = preparedList[i + 1].isHeader;
				}

                // Example with cellWidth 120 and maxWidth 600: after the fifth cell x is 5 and
                // 5*120 = 600, so x resets and currentRow drops by the last cell's height. A
                // following header also forces a new row, except when only one cell sits on the
                // top row (x == 1, currentRow == 0).
                if ((x * tmpCellWidth  >= maxWidth && maxWidth > 0) || ((x != 1 || currentRow != 0) && next)) {
                    x = 0;
					currentRow -= tmpCellHeight;
                }
            }
        } else {

			// Unsorted path: the same placement as above, done in the plain flattened order.
			CollectionViewWithHeaderGridCellEntity entity = new CollectionViewWithHeaderGridCellEntity();
			entity.subCellEntities = cellEntities;
			preparedList = entity.GetSelfAndSubEntities(false);

			CollectionViewWithHeaderGridCellEntity prev = null;

			for(int i = 0; i < preparedList.Count; i++)
			{

				Transform t = preparedList[i].cell.transform;
				if (!NGUITools.GetActive(t.gameObject) && hideInactive) {
					continue;
				}

				float tmpCellWidth = preparedList[i].cellWidth > 0 ? preparedList[i].cellWidth : cellWidth;
				float tmpCellHeight = preparedList[i].cellHeight > 0 ? preparedList[i].cellHeight : cellHeight;

				float depth = t.localPosition.z;
				
				Vector3 pos = new Vector3(tmpCellWidth * x, currentRow, depth);
				
				if(preparedList[i].isHeader == true){
					
					preparedList[i].offset1 = pos.y;
					if(prev != null) prev.offset2 = pos.y;
					
					prev = preparedList[i];
				}
				
				if(i == 0 && pinsHeader == true && prev != null){
					placeHolder.transform.localPosition = pos;
					placeHolder.GetComponent<UILabel>().SetDimensions((int)prev.cellWidth, (int)prev.cellHeight);
				}
				
				if (animateSmoothly && Application.isPlaying) {
					SpringPosition.Begin(t.gameObject, pos, 15f).updateScrollView = true;
				} else t.localPosition = pos;
				
				maxX = Mathf.Max(maxX, x);

				x++;

				bool next = false;
				if(i + 1 < preparedList.Count){
					next = preparedList[i + 1].isHeader;
				}
				
				if ((x * tmpCellWidth >= maxWidth && maxWidth > 0) || ((x != 1 || currentRow != 0) && next)) {
					x = 0;
					currentRow -= tmpCellHeight;
				}

            }
        }

        // For any pivot other than TopLeft, every child is shifted by an offset computed from maxX
        // and the grid's default cell size.
        if (pivot != UIWidget.Pivot.TopLeft) {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);

            float fw, fh;

            if (arrangement == Arrangement.Horizontal) {
                fw = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fh = Mathf.Lerp(-y * cellHeight, 0f, po.y);
            } else {
                fw = Mathf.Lerp(0f, y * cellWidth, po.x);
                fh = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }

            for (int i = 0; i < myTrans.childCount; ++i) {
                Transform t = myTrans.GetChild(i);
                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                SpringPosition sp = t.GetComponent<SpringPosition>();

                // A running spring has its target shifted instead, so the animation ends at the
                // adjusted spot.
                if (sp != null) {
                    sp.target.x -= fw;
                    sp.target.y -= fh;
                } else {
                    Vector3 pos = t.localPosition;
                    pos.x -= fw;
                    pos.y -= fh;
                    t.localPosition = pos;
                }
            }
        }

        if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(myTrans, true);

	

        if (onReposition != null) onReposition();
   }
}
