/*
 * Lays out recycled list rows in pages of pageItemCount inside an NGUI scroll view. InitRank
 * creates the first page (upList), and later pages either reuse that page or rotate objects
 * between upList and downList. pageIndex and cachedCount count pages, and HasCacheData and
 * RankPageUp read them. Start must run first, because it stores the scroll view's starting
 * position and clip offset, which ResetScrollPanel restores. Reset destroys every row and clears
 * all counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CycleGrid : MonoBehaviour
{
    public float space = 20;
    public GameObject prefab;
    public Vector3 startPos;
    public int pageItemCount = 20;

    /// <summary>
    /// Private and always true here, so AddNewRankData always takes the single-page path that
    /// reuses upList.
    /// </summary>
    private bool singleGird = true;

    BoxCollider[] colliders;

    UIScrollView scrollView;
    void Start()
    {
        scrollView = GetComponentInParent<UIScrollView>();
        scrollViewPos = scrollView.gameObject.transform.localPosition;
        panelOffset = scrollView.GetComponent<UIPanel>().clipOffset;
    }


    List<GameObject> upList;
    List<GameObject> downList;
    int pageIndex;
    int cachedCount;

    Vector3 scrollViewPos;
    Vector2 panelOffset;

    /// <summary>
    /// Adds one page. For example, after InitRank pageIndex is 1 and cachedCount is 20.
    /// </summary>
    void CacheRankData()
    {
        pageIndex++;
        cachedCount += pageItemCount;
    }

    /// <summary>
    /// Each row sits space units below the one before it, starting at startPos. The coroutine
    /// pauses when i is 0, 5, 10 and 15, which spreads creation over frames.
    /// </summary>
    public IEnumerator InitRank(System.Action<List<GameObject>> onReady)
    {
        CacheRankData();
        upList = new List<GameObject>();
        downList = new List<GameObject>();
        for (int i = 0; i < pageItemCount; i++)
        {
            var obj = Instantiate(prefab) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localPosition = startPos - new Vector3(0, space * i, 0);
            obj.transform.localScale = Vector3.one;
            upList.Add(obj);
			if (i % 5 == 0)
				yield return i;
        }
        // Rows are collected here, after all of them exist, so SetDragEnable can switch their
        // colliders.
        colliders = GetComponentsInChildren<BoxCollider>();
        onReady(upList);
        ResetScrollPanel();
    }

    public IEnumerator AddNewRankData(System.Action<List<GameObject>> onReady)
    {
        if (singleGird)
        {
            StartCoroutine(AddSigleRankData(onReady));
            yield break;
        }
        if (downList == null)
            yield break;
        CacheRankData();
        if (downList.Count == 0)
        {
            // The first down page starts one row below the last up row.
            var start = upList[upList.Count - 1].transform.localPosition - new Vector3(0, space, 0);
            for (int i = 0; i < pageItemCount; i++)
            {
                var obj = Instantiate(prefab) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = start - new Vector3(0, space * i, 0);
                obj.transform.localScale = Vector3.one;
                downList.Add(obj);
				if (i % 5 == 0)
					yield return i;
            }
            colliders = GetComponentsInChildren<BoxCollider>();
            onReady(downList);
        }
        else
        {
            StartCoroutine(AddDownList(onReady));
        }
    }

    /// <summary>
    /// Moves the same pageItemCount objects back to the top and hides them for onReady to fill in
    /// again. With the default 20, it pauses only at i = 0.
    /// </summary>
    IEnumerator AddSigleRankData(System.Action<List<GameObject>> onReady)
    {
        for (int i = 0; i < pageItemCount; i++)
        {
            var obj = upList[i];
            obj.transform.localPosition = startPos - new Vector3(0, space * i, 0);
            obj.SetActive(false);
			if(i % 20 == 0)
				yield return i;
        }
        onReady(upList);
        ResetScrollPanel();
    }

    /// <summary>
    /// Moves the up page's objects below the down page. Old down becomes up, and the moved objects
    /// become down. upList must hold at least pageItemCount items.
    /// </summary>
    IEnumerator AddDownList(System.Action<List<GameObject>> onReady)
    {
        var tempDownList = new List<GameObject>();
        var start = downList[downList.Count - 1].transform.localPosition - new Vector3(0, space, 0);
        for (int i = 0; i < pageItemCount; i++)
        {
            var obj = upList[i];
            obj.transform.localPosition = start - new Vector3(0, space * i, 0);
            obj.SetActive(false);
            tempDownList.Add(obj);
			if (i % 5 == 0)
				yield return i;
        }
        onReady(tempDownList);
        upList = downList;
        downList = tempDownList;
        scrollView.RestrictWithinBounds(true, false, true);
    }

    public void CachePageDown(System.Action<List<GameObject>> onReady)
    {
        StartCoroutine(AddDownList(onReady));
        pageIndex++;
    }

    /// <summary>
    /// Reports a cached page past the current one. After two further pages and one RankPageUp,
    /// pageIndex is 2 and cachedCount is 60, so this gives index 40 and count 20.
    /// </summary>
    public bool HasCacheData(ref int index, ref int count)
    {
        var ci = cachedCount / pageItemCount;
        if (ci > pageIndex)
        {
            index = pageIndex * pageItemCount;
            count = pageItemCount;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Only runs from page 3 up. The down rows move above the up rows, and cIndex is the first data
    /// index for them. For example, pageIndex 3 gives 0.
    /// </summary>
    public void RankPageUp(System.Action<List<GameObject>, int, int> onReady)
    {
        if (pageIndex >= 3)
        {
            int cIndex = (pageIndex - 3) * pageItemCount;
            int count = pageItemCount;
            var tempUpList = new List<GameObject>();
            var start = upList[0].transform.localPosition + new Vector3(0, space * pageItemCount, 0);
            for (int i = 0; i < pageItemCount; i++)
            {
                var obj = downList[i];
                obj.transform.localPosition = start - new Vector3(0, space * i, 0);
                tempUpList.Add(obj);
            }
            onReady(tempUpList, cIndex, count);

            downList = upList;
            upList = tempUpList;
            pageIndex--;
        }
    }

    public IEnumerator SiggleRankPageUp(System.Action<List<GameObject>> onReady)
    {
        for (int i = 0; i < pageItemCount; i++)
        {
            var obj = upList[i];
            obj.transform.localPosition = startPos - new Vector3(0, space * i, 0);
            obj.SetActive(false);
			if(i % 20 == 0)
				yield return 1;
        }
        onReady(upList);

        ResetScrollPanel();
        // Moves the panel down and the clip offset up by the same amount, (20 - 5) * 20 = 300 with
        // the defaults, so the view stays aligned.
        scrollView.transform.localPosition += new Vector3(0, (pageItemCount - 5) * space, 0);
        scrollView.GetComponent<UIPanel>().clipOffset -= new Vector2(0, (pageItemCount - 5) * space);

    }




    public void Reset()
    {
        StopAllCoroutines();
        if (downList != null)
        {
            for (int i = 0; i < downList.Count; i++)
            {
                Destroy(downList[i]);
            }
            downList = null;
        }
        if (upList != null)
        {
            for (int i = 0; i < upList.Count; i++)
            {
                Destroy(upList[i]);
            }
            upList = null;
        }
        pageIndex = 0;
        cachedCount = 0;
        colliders = null;
        // The panel is restored a second later, and ResetScrollPanel also switches dragging back
        // on.
        Invoke("ResetScrollPanel", 1);
        scrollView.dragEffect = UIScrollView.DragEffect.None;
    }

    void ResetScrollPanel()
    {
        scrollView.gameObject.transform.localPosition = scrollViewPos;
        scrollView.GetComponent<UIPanel>().clipOffset = panelOffset;
        scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }

    /// <summary>
    /// Switches off every row collider for one second.
    /// </summary>
    public void DisableDrag()
    {
        SetDragEnable(false);
        Invoke("EnableDrag", 1);
    }

    void EnableDrag()
    {
        SetDragEnable(true);
    }

    void SetDragEnable(bool enable)
    {
        if (colliders == null || colliders.Length == 0)
            return;
        foreach (var col in colliders)
            col.enabled = enable;
    }
}
