/*
 * Loads the battle background and builds it as a chain of 40 nested sprite tiles. Create starts
 * LoadMap, which reads the background ID, loads the texture through AssetSprite into the static
 * texture, builds the tiles and then raises sendLoadComplete. Each tile is a child named BattleMap
 * of the one before it, so the other methods walk the chain with repeated FindChild("BattleMap")
 * to fade or respace every tile.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse;

public class BattleMapManager : MonoBehaviour
{
    private GameObject battleMap;
    public delegate void SendLoadComplete();
    public event SendLoadComplete sendLoadComplete;

    /// <summary>
    /// Static, so the most recently loaded background is shared by all instances.
    /// </summary>
    public static Texture texture = null;

    WWW www;
    Sprite sprite;
    
    public void Create()
    {
        StartCoroutine(LoadMap());
    }

	private IEnumerator LoadMap() {
        int id = BattleDataManager.GetInstance().battleDataObject.batleBackgroundID;
        // battleMap starts at the root tile; CreateMap then moves it down the chain as it adds
        // tiles.
        battleMap = gameObject.transform.FindChild("BattleMap").gameObject;
        AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
        yield return StartCoroutine(assetSprite.Create(id.ToString(), id.ToString(), ResourceType.map, AssetResourceType.mainAsset));
        texture = assetSprite.texture2D;
        
        CreateMap();
        // The event is raised without a null check, so a listener must be attached before Create
        // or this throws.
        sendLoadComplete(); 
    }

    public void ShowOrHideMap(float alpha)
    {
        // Visits the root, its child, its grandchild and so on until no deeper BattleMap exists;
        // alpha 0 hides all tiles and 1 shows them.
        for (Transform trans = gameObject.transform.FindChild("BattleMap"); trans != null; trans = trans.FindChild("BattleMap"))
        {
            trans.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
        }
    }

    private void CreateMap() {
        if (texture != null)
        {
            // Uses the whole texture, a centred pivot and 100 pixels per unit.
            sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect);
        }
        else {
            // Used when the asset load produced no texture.
            sprite = Resources.Load<Sprite>("images/ui_image/BgParts/bg");
        }        

        // Each new tile is parented to the previous one at local x 10.22, so the tiles run
        // rightward in a row; all start at alpha 0 until ShowOrHideMap.
        for (int i = 0; i < 40; i++) {
            battleMap = Game.Scene.Common.InstantiateUtil.InstantiateObject("BattleMap", "prefab/BattleMap",
                new Vector3(10.22f, 0, 0), Vector3.one, battleMap.transform, true);
            battleMap.GetComponent<SpriteRenderer>().sprite = sprite;
            battleMap.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }     
    }

    /// <summary>
    /// isClosed moves the root 10 units right and puts each tile at local x 10.24; otherwise the
    /// root moves 10 units left and tiles use 10.22. The loop starts at the root itself, so if the
    /// root has a sprite its shifted x is replaced by that fixed value.
    /// </summary>
    public void SetGapForMap(bool isClosed) {
        Transform mapTransform = gameObject.transform.FindChild("BattleMap");
        if (isClosed)
        {
            mapTransform.transform.localPosition = new Vector3(mapTransform.transform.localPosition.x + 10f, mapTransform.transform.localPosition.y, mapTransform.transform.localPosition.z);
        }
        else
        {
            mapTransform.transform.localPosition = new Vector3(mapTransform.transform.localPosition.x - 10f, mapTransform.transform.localPosition.y, mapTransform.transform.localPosition.z);
        }
        for (; mapTransform != null; mapTransform = mapTransform.FindChild("BattleMap"))
        {
            if (mapTransform.GetComponent<SpriteRenderer>().sprite != null)
            {
                if (isClosed)
                {
                    mapTransform.transform.localPosition = new Vector3(10.24f, 0f, 0f);
                }
                else
                {
                    mapTransform.transform.localPosition = new Vector3(10.22f, 0f, 0f);
                }
            }
        }
    }
}
