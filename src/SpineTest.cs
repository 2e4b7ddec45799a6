/*
 * Loads data in an endless loop. Each time a GameObjectDataLoader finishes, the handler removes
 * and destroys that loader, unloads the asset bundle, and adds a new loader with the same handler.
 */
using Game.Scene.Common;
using Game.Util;
using UnityEngine;

public class SpineTest : MonoBehaviour
{

    public UILabel txtStatus;

    private float lastInterval;

    private int frameCount = 0;
    private float updateInterval = 0.5f;

    void Start()
    {
        
        GameObjectDataLoader gameObjectDataLoader = this.gameObject.AddComponent<GameObjectDataLoader>();
        gameObjectDataLoader.loadComplete += LoadCompleteHandler;
    }

    private void LoadCompleteHandler(GameObjectDataLoader gameObjectDataLoader)
    {
        // The handler is detached before the loader is destroyed, so that loader cannot call it
        // again.
        gameObjectDataLoader.loadComplete -= LoadCompleteHandler;
        Destroy(gameObjectDataLoader);
        UniswfAssetBundleLoader.UnLoadAssetBundle();

        GameObjectDataLoader gameObjectDataLoader2 = this.gameObject.AddComponent<GameObjectDataLoader>();
        gameObjectDataLoader2.loadComplete += LoadCompleteHandler;
    }
}
