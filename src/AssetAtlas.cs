/*
 * Coroutine that adds an AssetGetter, waits for it to fetch the bundle, and loads the UIAtlas
 * named assetResourceName from it. It reports the atlas through sendCreateComplete, then removes
 * its own component.
 */
using System.Collections;
using UnityEngine;
public class AssetAtlas : AssetTexture {

    public delegate void SendCreateComplete(AssetAtlas assetAtlas, UIAtlas uiAtlas);
    public event SendCreateComplete sendCreateComplete;

    public IEnumerator Create(string textureName, string assetResourceName, ResourceType resourceType) {
        assetGetter = gameObject.AddComponent<AssetGetter>();
        yield return StartCoroutine(assetGetter.GetAsset(textureName, assetResourceName, resourceType));
        Destroy(assetGetter);
        // sendCreateComplete must have a subscriber before Create starts, because invoking an
        // event with no handlers throws NullReferenceException.
        sendCreateComplete(this, assetGetter.assetBundle.LoadAsync(assetResourceName, typeof(UIAtlas)).asset as UIAtlas);
        Destroy(this);
    }
}
