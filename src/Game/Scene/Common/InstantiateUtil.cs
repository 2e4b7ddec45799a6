/*
 * Creates named copies of prefabs loaded from Resources and places them under an optional parent,
 * with an optional static cache of loaded prefabs keyed by path. InstantiateObject asks the nested
 * cache class for the prefab, which either loads it fresh or reuses the first load for that path,
 * then clones and positions the copy. Cached prefabs stay referenced until UnloadCachedObjects
 * clears the dictionary and asks Resources to unload assets no longer in use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Scene.Common {
    public class InstantiateUtil : MonoBehaviour {

        public static GameObject InstantiateObject(string name, string path, Vector3 position, Vector3 scale, Transform parent = null, bool isCache = false) {
            GameObject result = (GameObject)Instantiate(InstantiateUtilCache.LoadGameObject(path, isCache));

            result.name = name;

            if (parent != null) {
                result.transform.parent = parent;
            }
            // Position and scale are set as local values after parenting, so they are relative to
            // the parent when one is given and to world space otherwise.
            result.transform.localPosition = position;
            result.transform.localScale = scale;

            return result;
        }

        public static void UnloadCachedObjects() {
            Common.InstantiateUtil.InstantiateUtilCache.RemoveAll();
        }

        private static class InstantiateUtilCache {
            private static Dictionary<string, GameObject> gameObjectCache = new Dictionary<string, GameObject>();

            public static GameObject LoadGameObject(string path, bool isCache) {

                if (!isCache) {
                    return Resources.Load(path, typeof(GameObject)) as GameObject;
                } else {
                    return GetGameObjectFromCache(path);
                }
            }

            public static void RemoveAll() {
                InstantiateUtilCache.gameObjectCache.Clear();

                // Clearing the dictionary first drops its references, so the cached prefabs can be
                // freed by this unload.
                Resources.UnloadUnusedAssets();
            }

            private static GameObject GetGameObjectFromCache(string path) {

                AddGameObjectIfNew(path);

                return InstantiateUtilCache.gameObjectCache[path];
            }

            private static void AddGameObjectIfNew(string path) {

                if (!InstantiateUtilCache.gameObjectCache.ContainsKey(path)) {
                    // A failed load stores null under the path, and later cached calls for that
                    // path return the same null without loading again.
                    GameObject assetsGameObject = Resources.Load(path, typeof(GameObject)) as GameObject;
                    InstantiateUtilCache.gameObjectCache.Add(path, assetsGameObject);
                }
            }
        }

    }
}
