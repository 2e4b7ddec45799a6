/*
 * Static list of spine objects kept across scene loads, with lookup by object name and cloning
 * under the SpinePartyContainer object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpineGang : MonoBehaviour
{
    private static GameObject spinePartyContainer;
    private static GameObject spineContainer;

    public static List<GameObject> spineGangList = new List<GameObject>();

    /*
     * スパインリストに加える
     */
    public static void Add(GameObject go)
    {
        // The object survives scene changes; ClearGameObject destroys every listed object and
        // empties the list.
        spineGangList.Add(go);
        DontDestroyOnLoad(go);
    }

    /*
     * スパインリストのclear
     */
	public static void ClearGameObject()
	{
        foreach (GameObject go in spineGangList)
        {
            Destroy(go);
        }
        spineGangList.Clear();
	}

    /*
     * SpinePartyのContainerの獲得
     */
    public static GameObject GetSpinePartyGameObject()
    {
        // This version only finds the container and never creates it, so the container must
        // already exist.
        spinePartyContainer = GameObject.Find("SpinePartyContainer");
        DontDestroyOnLoad(spinePartyContainer);
        return spinePartyContainer;
    }

    /*
     * 引数で指定されたobjectの複製
     */
	public static GameObject GetDuplication(string gameObjectName)
	{

        //同じリソースを使用する場合があるので、引数の名前により取得する。
        IEnumerable<GameObject> items = spineGangList.Where(
            n => n.name == ( gameObjectName ));

        // At least one listed object must have this name, or indexing the empty list throws; if
        // several match, the earliest added is used.
        GameObject origin = items.ToList()[0];

        GameObject spineAnimation = (GameObject)Instantiate(origin);
        spineAnimation.name = origin.name;
        spineAnimation.transform.parent = SpineGang.GetSpinePartyGameObject().transform;
        spineAnimation.transform.localScale = Vector3.one;
        spineAnimation.transform.localPosition = Vector3.zero;

        return spineAnimation;
    }
}
