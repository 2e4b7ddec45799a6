/*
 * Static cache of party spine objects, one per avatarResourceName, kept across scene loads under a
 * SpinePartyContainer object. Add stores an object only if its avatar name is new. GetDuplication
 * and GetLeader clone a cached object instead of loading it again. RemoveOutOfList and
 * ClearGameObject prune the cache, and Dispose destroys the container. LeaderName, set by
 * SetLeader, holds an avatar resource name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpineParty : MonoBehaviour
{
    private static GameObject spinePartyContainer;
    private static GameObject spineContainer;
    private static string LeaderName;
    private static Game.BusinessEntities.BEPlayerCharacterInfo partyCharacter;

    //保持するリソースはavatarResourceName 
	public static List<GameObject> spinePartyList = new List<GameObject>();

    /// <summary>
    /// Returns false and leaves the object alone when its avatar name is already cached; the caller
    /// then owns it and must destroy it, as InitSpineFromBattleSpineParty and SpineProcessing do.
    /// </summary>
    public static bool Add(GameObject go)
    {
        String avatarResourceName = go.GetComponent<SpineAsset>().avatarResourceName;
        //同じリソース存在していなかったら、新しく格納
        if (!ContainsAvatarResourceName(avatarResourceName))
        {
            spinePartyList.Add(go);
            go.transform.parent = SpineParty.GetSpinePartyGameObject().transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            DontDestroyOnLoad(go);
            // The unlimited_aura child is removed so the cached template has none; SpineProcessing
            // adds the aura to the spines it hands out.
            Transform aura = go.transform.FindChild("unlimited_aura");
            if (aura != null)
            {
                Destroy(aura.gameObject);
            }
            return true;
        }
        else
        {
            return false;
        }
	}
    public static void InitSpineFromBattleSpineParty()
    {
        // Clones each battle spine, enables its collider and keeps its name. Clones whose avatar
        // is already cached are destroyed, and BattleSpineParty is disposed after the loop.
        foreach (GameObject baseGameObject in BattleSpineParty.battleSpineList.Values)
        {
            GameObject go = (GameObject)Instantiate(baseGameObject);
            go.GetComponent<BoxCollider>().enabled = true;

            go.name = baseGameObject.name;
            if (!SpineParty.Add(go)){
                Destroy(go);
            }
        }
        BattleSpineParty.Dispose();
    }
    /*
     * 引数で指定されたobjectの存在をチェック
     */
    public static bool Contains(int id)
    {
        //Linqを使用してコレクションから指定パーティーメンバーの検索をする。
        IEnumerable<GameObject> items = spinePartyList.Where(
            n => n.name == (
                id.ToString()
            )
        );

        // Compares object names to the id, which matches objects named by id, such as those stored
        // by SpineProcessing.AddDuplicationToSpineParty.
        return items.ToList().Count > 0 ? true : false;
    }

    /*
     * Spineのリソースで指定されたobjectの存在をチェック
     */
    public static bool ContainsAvatarResourceName(string avatarResourceName)
    {
        //Linqを使用してコレクションから指定パーティーメンバーの検索をする。
        IEnumerable<GameObject> items = spinePartyList.Where(
            n => n.GetComponent<SpineAsset>().avatarResourceName == (
                avatarResourceName
            )
        );

        return items.ToList().Count > 0 ? true : false;
    }

    /*
     * 先頭にいるgameobjectを獲得
     */
    public static GameObject GetLeader()
    {
        // Returns a new clone, not the cached object, or null when no cached spine has LeaderName
        // as its avatar name.
        return GetDuplication(LeaderName);
    }

    public static void SetLeader(string avatarResourceName)
    {
        LeaderName = avatarResourceName;
    }


    /*
     * Spineのリストのclear
     */
	public static void ClearGameObject()
	{
        foreach (GameObject go in spinePartyList)
        {
            Destroy(go);
        }
        spinePartyList.Clear();
	}

	public static void Dispose()
	{
		Destroy(spinePartyContainer);
	}

    /*
     * SpinePartyのContainerの獲得
     */
    public static GameObject GetSpinePartyGameObject()
    {
        spinePartyContainer = GameObject.Find("SpinePartyContainer");

        if(spinePartyContainer == null) {
            spinePartyContainer = new GameObject("SpinePartyContainer");
            // A newly created container sits at (-10000, -10000), far from the world origin;
            // cached children sit at its origin.
            spinePartyContainer.transform.localPosition = new Vector3(-10000f,-10000f,0f);
        }
        DontDestroyOnLoad(spinePartyContainer);
        return spinePartyContainer;
    }

    /*
     * SpinePartyから指定されたlistに存在していないデータを削除する。
     */
    public static List<GameObject> RemoveOutOfList( List<string> list )
    {
        for (int i = 0; i < spinePartyList.Count; i++ )
        {
            GameObject go = spinePartyList[i];

            //存在していなかったら、該当リストから外す。
            if(!hasGameObject(go,list)){
                Destroy(go);
                spinePartyList.Remove(go);
                i--;
            }
        }
        return spinePartyList;
    }

    private static bool hasGameObject(GameObject go, List<string> list)
    {
        foreach(string avatarResourceName in list)
        {
            string compareAvatarResourceName = go.GetComponent<SpineAsset>().avatarResourceName;
            if (compareAvatarResourceName == avatarResourceName)
            {
                return true;
            }
        }
        return false;
    }

    /*
     * 同じリソース名を持つものがあったら、複製を作成する。
     */
    public static GameObject GetDuplication(string avatar_resource_name)
    {
        IEnumerable<GameObject> items = spinePartyList.Where(
            n => n.GetComponent<SpineAsset>().avatarResourceName == (
                avatar_resource_name
            )
        );

        List<GameObject> list = items.ToList();

        // Returns null when nothing matches; otherwise it clones the first match, keeps its name
        // and places it at the container origin with unit scale.
        if(list.Count > 0) {
            GameObject origin = list[0];

            GameObject spineAnimation = (GameObject)Instantiate(origin);
            spineAnimation.name = origin.name;
            spineAnimation.transform.parent = SpineParty.GetSpinePartyGameObject().transform;
            spineAnimation.transform.localScale = Vector3.one;
            spineAnimation.transform.localPosition = Vector3.zero;

            return spineAnimation;
        }

        return null;
    }
}
