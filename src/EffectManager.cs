/*
 * Creates effect GameObjects on request, from either a master-data effect ID or a name string.
 * Their asset bundles load in coroutines, and each copy is placed with the requested position,
 * scale, rotation, parent and completion callback. Requests for a name that is already loading are
 * queued in currentLoadingEventDic, and all of them are instantiated from that single load when it
 * finishes. A combination effect builds an empty parent object and starts one load per member
 * under it. When every member's callback has fired, a stored enumerator resumes, gives the parent
 * a RemoveTimeEffect sized to the longest member and calls the caller's callback. Access goes
 * through Instance, which creates the hosting GameObject and runs Init on first use.
 */
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public EffectManager()
    {
    }

    /// <summary>
    /// Holds the enumerator of the most recently started combination build. The build copies it
    /// into a local on its first step, so the last member's callback resumes that same build past
    /// its first yield.
    /// </summary>
    private System.Collections.IEnumerator EeffectSync;

    private EffectResourceLoader effectResourceLoader;

    /// <summary>
    /// Maps an asset name to every request waiting on its load. An entry exists from the first
    /// request until StartLoadEffect copies and removes the list after the bundle arrives.
    /// </summary>
    private Dictionary<string, List<EffectCreateParams>> currentLoadingEventDic = new Dictionary<string, List<EffectCreateParams>>();

    private static EffectManager _instance;

    /// <summary>
    /// A MonoBehaviour cannot be constructed with new, so the first access creates a GameObject,
    /// adds the component and calls Init to wire the loader.
    /// </summary>
    public static EffectManager Instance
    {
        get
        {
            if (EffectManager._instance == null)
            {
                GameObject originalTarget = new GameObject("EffectManager");
                EffectManager._instance = originalTarget.AddComponent<EffectManager>();
                EffectManager._instance.Init();
            }
            return EffectManager._instance;
        }
    }

    public void Init()
    {
        // Cached so StartLoadEffect can ask this loader to prepare textures before the bundle is
        // fetched.
        this.effectResourceLoader = EffectResourceLoader.Instance;
    }

    /// <summary>
    /// The order matters: the combination check comes first, then queue registration, then the
    /// load. An ID missing from the effect table still calls the callback with null, so callers are
    /// not left waiting.
    /// </summary>
    public void InstantiateEffectByID(int id, Vector3 position, Vector3 scale, Transform parent = null, Action<GameObject> func = null)
    {
        if (MasterData.effectInfoHb.ContainsKey(id))
        {
            EffectCreateParams instForEachEffect = new EffectCreateParams();
            instForEachEffect.SetEffectParameters(id);
            instForEachEffect.position = position;
            instForEachEffect.scale = scale;
            instForEachEffect.parent = parent;
            instForEachEffect.onCreateComplete = func;
            if (CreateCombinationEffectByID(instForEachEffect))
            {
                return;
            }
            // IsAlreadyLoading registers the request as a side effect. StartLoadEffect later
            // indexes currentLoadingEventDic by this name and needs that entry to exist.
            if (this.IsAlreadyLoading(instForEachEffect))
            {
                return;
            }
            base.StartCoroutine(this.StartLoadEffect(instForEachEffect));
            return;
        }
        else
        {
            if (func != null)
            {
                func(null);
            }
            return;
        }
    }

    /// <summary>
    /// Same flow as the overload above, but it also carries a rotation, which later mirrors the
    /// offset's x and rotates the object.
    /// </summary>
    public void InstantiateEffectByID(int id, Vector3 position, Vector3 rotation, Vector3 scale, Transform parent = null, Action<GameObject> func = null)
    {
        if (MasterData.effectInfoHb.ContainsKey(id))
        {
            EffectCreateParams instForEachEffect = new EffectCreateParams();
            instForEachEffect.SetEffectParameters(id);
            instForEachEffect.position = position;
            instForEachEffect.scale = scale;
            instForEachEffect.rotation = rotation;
            instForEachEffect.parent = parent;
            instForEachEffect.onCreateComplete = func;
            if (CreateCombinationEffectByID(instForEachEffect))
            {
                return;
            }
            if (this.IsAlreadyLoading(instForEachEffect))
            {
                return;
            }
            base.StartCoroutine(this.StartLoadEffect(instForEachEffect));
            return;
        }
        else
        {
            if (func != null)
            {
                func(null);
            }
            return;
        }
    }

    /// <summary>
    /// Textures come first, then the bundle through a temporary AssetGetter component, then a
    /// snapshot of every queued request. Removing the entry before the delay and the instantiation
    /// means requests arriving after that point start a fresh load instead of joining this one.
    /// Only the delay of the request that started the load is waited for.
    /// </summary>
    private IEnumerator StartLoadEffect(EffectCreateParams param)
    {
        yield return base.StartCoroutine(this.effectResourceLoader.CheckOrLoadTextureForPrefab(param.name));
        AssetGetter getter = base.gameObject.AddComponent<AssetGetter>();
        yield return base.StartCoroutine(getter.GetAsset(param.name, param.name, ResourceType.efyui));
        // Copied because the dictionary entry is removed on the next line, while the batch is
        // still needed for instantiation.
        List<EffectCreateParams> copy = new List<EffectCreateParams>(this.currentLoadingEventDic[param.name]);
        this.currentLoadingEventDic.Remove(param.name);
        if (param.delay != 0f)
        {
            yield return new WaitForSeconds(param.delay);
        }
        yield return base.StartCoroutine(this.InstantiateAllEffects(getter, copy));
        // Destroyed only after InstantiateAllEffects has finished, since that method reads the
        // getter's assetBundle.
        UnityEngine.Object.Destroy(getter);
        yield break;
    }

    /// <summary>
    /// Applies only when the name is in the combination table and the request's is_combination flag
    /// is set. Member rows are found by scanning the whole group table for a matching group id.
    /// </summary>
    private bool CreateCombinationEffectByID(EffectCreateParams param)
    {
        if (MasterData.effectCombinationHb.ContainsKey(param.name) && param.is_combination)
        {
            int effect_combination_group_id = ((MEffectCombination)MasterData.effectCombinationHb[param.name]).m_effect_combination_group_id;
            Func<DictionaryEntry, bool> predicate = (DictionaryEntry kvp) => ((MEffectCombinationGroup)kvp.Value).effect_combination_group_id == effect_combination_group_id;
            List<MEffectCombinationGroup> effectCombinationGroup = MasterData.effectCombinationGroupHb.Cast<DictionaryEntry>().Where(predicate).Select((DictionaryEntry kvp) => (MEffectCombinationGroup)kvp.Value).ToList<MEffectCombinationGroup>();
            this.CreateCombinationEffectObjectByID(param, effectCombinationGroup);
            return true;
        }
        return false;
    }

    private void CreateCombinationEffectObjectByID(EffectCreateParams param, List<MEffectCombinationGroup> effectCombinationGroup)
    {
        // Stored in the field before MoveNext, because the build reads the field on its first
        // step. That first MoveNext runs the build up to its yield return null.
        this.EeffectSync = this.ECreateCombinationEffectObjectByID(param, effectCombinationGroup).GetEnumerator();
        this.EeffectSync.MoveNext();
    }

    /// <summary>
    /// Runs in two steps. The first creates the parent and starts the member loads. The second runs
    /// only when the last member's callback calls sync.MoveNext.
    /// </summary>
    private System.Collections.IEnumerable ECreateCombinationEffectObjectByID(EffectCreateParams param, List<MEffectCombinationGroup> effectCombinationGroup)
    {
        GameObject effectGameObject = new GameObject();
        effectGameObject.name = param.name;
        if (param.parent != null)
        {
            effectGameObject.transform.parent = param.parent;
        }
        // A non-zero rotation negates the offset's x. For example, position (1,0,0) with offset
        // (2,3,0) gives (-1,3,0) when rotated and (3,3,0) when not.
        effectGameObject.transform.localPosition = param.position + ((!(param.rotation == Vector3.zero)) ? new Vector3(-param.offset.x, param.offset.y, param.offset.z) : param.offset);
        effectGameObject.transform.localScale = param.scale;
        // r_longest and f_longest keep the maximum of delay plus each member's time. Members with
        // delay 0.5 and totalOfTime 2, and delay 0 and totalOfTime 1.8, give r_longest 2.5.
        float finalremovetime = 0f;
        float r_longest = 0f;
        float finalfinishtime = 0f;
        float f_longest = 0f;
        float countup = 0f;
        // Captured locally, so later writes to EeffectSync by another combination do not change
        // which build this callback resumes.
        System.Collections.IEnumerator sync = this.EeffectSync;
        foreach (MEffectCombinationGroup group in effectCombinationGroup)
        {
            EffectCreateParams eparam = new EffectCreateParams();
            eparam.SetEffectParameters(group.effect_info_id);
            eparam.SetScale(group.scale);
            eparam.SetOffset(group.offset);
            eparam.SetMaterialProperty(group.shader, group.color, group.color_mix_rate);
            eparam.position = Vector3.zero;
            eparam.rotation = Vector3.zero;
            eparam.parent = effectGameObject.transform;
            // A delay_time of 15 becomes 1.5, which StartLoadEffect passes to WaitForSeconds.
            eparam.delay = group.delay_time / 10f;
            eparam.onCreateComplete = delegate(GameObject ef)
            {
                // countup is shared by every member callback. When it reaches the member count,
                // the build resumes with the maxima gathered so far.
                countup += 1f;
                RemoveTimeEffect removeTimeEffect = ef.GetComponent<RemoveTimeEffect>();
                r_longest = ((eparam.delay + removeTimeEffect.totalOfTime <= r_longest) ? r_longest : (eparam.delay + removeTimeEffect.totalOfTime));
                f_longest = ((eparam.delay + removeTimeEffect.finishtime <= f_longest) ? f_longest : (eparam.delay + removeTimeEffect.finishtime));
                if (countup == (float)effectCombinationGroup.Count)
                {
                    if (removeTimeEffect != null && removeTimeEffect.enabled)
                    {
                        finalremovetime = r_longest;
                        finalfinishtime = f_longest;
                    }
                    sync.MoveNext();
                }
            };
            // A member whose name is already loading joins that load's queue and is instantiated
            // there, without its own delay being waited for.
            if (!this.IsAlreadyLoading(eparam))
            {
                base.StartCoroutine(this.StartLoadEffect(eparam));
            }
        }
        // The build suspends here until the last member calls back. With an empty member list, no
        // callback fires, so the build never resumes and the caller's callback is never called.
        yield return null;
        // The parent gets its own RemoveTimeEffect carrying the longest member times. Its removal
        // event triggers Resources.UnloadUnusedAssets.
        RemoveTimeEffect removeTimeEffectOnGlobal = effectGameObject.AddComponent<RemoveTimeEffect>();
        removeTimeEffectOnGlobal.totalOfTime = r_longest;
        removeTimeEffectOnGlobal.finishtime = f_longest;
        removeTimeEffectOnGlobal.sendRemoveTimeEffect += delegate(GameObject g)
        {
            Resources.UnloadUnusedAssets();
        };
        if (param.onCreateComplete != null)
        {
            param.onCreateComplete(effectGameObject);
        }
        yield break;
    }

    /// <summary>
    /// Returns true after appending when a load for this name is already queued. Otherwise it
    /// creates the list holding only this request and returns false, and the caller must then start
    /// the load.
    /// </summary>
    private bool IsAlreadyLoading(EffectCreateParams param)
    {
        if (this.currentLoadingEventDic.ContainsKey(param.name))
        {
            this.currentLoadingEventDic[param.name].Add(param);
            return true;
        }
        List<EffectCreateParams> list = new List<EffectCreateParams>();
        list.Add(param);
        this.currentLoadingEventDic.Add(param.name, list);
        return false;
    }

    /// <summary>
    /// A zero rotation skips everything. Otherwise the object rotates in world space, and each
    /// noneFlipObject is mirrored in z about the object's world z: with the object at z 1, a child
    /// at z 3 moves to 2*1-3 = -1.
    /// </summary>
    private void RotateEffectObject(GameObject go, Vector3 rotation)
    {
        if (rotation == Vector3.zero)
        {
            return;
        }
        go.transform.Rotate(rotation, Space.World);
        RemoveTimeEffect remove = go.GetComponent<RemoveTimeEffect>();
        if (remove != null && remove.noneFlipObject != null)
        {
            Vector3 parentPos = go.transform.position;
            for (int i = 0; i < remove.noneFlipObject.Length; i++)
            {
                Vector3 objPos = remove.noneFlipObject[i].position;
                objPos.z = 2f * parentPos.z - objPos.z;
                remove.noneFlipObject[i].position = objPos;
            }
        }
    }

    /// <summary>
    /// Does nothing for a null list or a missing Animator; otherwise each trigger is set in list
    /// order.
    /// </summary>
    private void SetAnimatorTrigger(GameObject go, List<string> triggername)
    {
        if (triggername == null)
        {
            return;
        }
        Animator component = go.GetComponent<Animator>();
        if (component == null)
        {
            return;
        }
        foreach (string trigger in triggername)
        {
            component.SetTrigger(trigger);
        }
    }

    /// <summary>
    /// Every queued request gets its own copy loaded from the same bundle, waiting frame by frame
    /// for each load request. With a null assetBundle, nothing is created and no callback is
    /// called.
    /// </summary>
    private IEnumerator InstantiateAllEffects(AssetGetter assetGetter, List<EffectCreateParams> paramList)
    {
        foreach (EffectCreateParams param in paramList)
        {
            if (assetGetter.assetBundle != null)
            {
                AssetBundleRequest request = assetGetter.assetBundle.LoadAsync(param.name, typeof(GameObject));
                while (!request.isDone)
                {
                    yield return null;
                }
                // Instantiate returns an Object, so the result is cast to GameObject before use.
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(request.asset);
                if (!(go == null))
                {
                    go.name = param.name;
                    if (param.parent != null)
                    {
                        // The parent is set before localPosition, so the position and offset are
                        // relative to that parent.
                        go.transform.parent = param.parent;
                    }
                    go.transform.localPosition = param.position + ((!(param.rotation == Vector3.zero)) ? new Vector3(-param.offset.x, param.offset.y, param.offset.z) : param.offset);
                    go.transform.localScale = param.scale;
                    // Rotation happens after positioning, because the mirror in RotateEffectObject
                    // uses the object's final world position.
                    this.RotateEffectObject(go, param.rotation);
                    EffectEditTool.ScaleParticle(go);
                    this.SetAnimatorTrigger(go, param.triggerNames);
                    EffectEditTool.EditMaterialProperty(go, param.materialProperty);
                    // A sound plays only when the request carries a sound resource name.
                    if (!string.IsNullOrEmpty(param.sound_resource_name))
                    {
                        CriAtomSourceCreator creater = new CriAtomSourceCreator();
                        creater.CreateSE(param.sound_resource_name);
                    }
                    if (param.onCreateComplete != null)
                    {
                        param.onCreateComplete(go);
                    }
                }
                else
                {
                    // A null instance still calls the callback with null, so combination counters
                    // and callers are not left waiting.
                    if (param.onCreateComplete != null)
                    {
                        param.onCreateComplete(go);
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Names containing the marker substring take the name path. Anything else is parsed as an
    /// integer ID, where int.Parse throws for null or non-numeric text.
    /// </summary>
    public void InstantiateEffect(string name, Vector3 position, Vector3 scale, Transform parent = null, Action<GameObject> func = null)
    {
        if (!string.IsNullOrEmpty(name) && name.Contains("efyui_"))
        {
            EffectCreateParams instForEachEffect = new EffectCreateParams();
            instForEachEffect.SetNameAndOptions(name);
            instForEachEffect.position = position;
            instForEachEffect.scale = scale;
            instForEachEffect.parent = parent;
            instForEachEffect.onCreateComplete = func;
            // Unlike the ID path, there is no is_combination check: any name in the combination
            // table is built as a combination.
            if (CreateCombinationEffect(instForEachEffect))
            {
                return;
            }
            if (this.IsAlreadyLoading(instForEachEffect))
            {
                return;
            }
            base.StartCoroutine(this.StartLoadEffect(instForEachEffect));
        }
        else
        {
            this.InstantiateEffectByID(int.Parse(name), position, scale, parent, func);
        }
    }

    /// <summary>
    /// The rotation-carrying counterpart of the overload above; a non-marker name falls through to
    /// the rotation-aware ID overload.
    /// </summary>
    public void InstantiateEffect(string name, Vector3 position, Vector3 rotation, Vector3 scale, Transform parent = null, Action<GameObject> func = null)
    {
        if (!string.IsNullOrEmpty(name) && name.Contains("efyui_"))
        {
            EffectCreateParams instForEachEffect = new EffectCreateParams();
            instForEachEffect.SetNameAndOptions(name);
            instForEachEffect.position = position;
            instForEachEffect.scale = scale;
            instForEachEffect.rotation = rotation;
            instForEachEffect.parent = parent;
            instForEachEffect.onCreateComplete = func;
            if (CreateCombinationEffect(instForEachEffect))
            {
                return;
            }
            if (this.IsAlreadyLoading(instForEachEffect))
            {
                return;
            }
            base.StartCoroutine(this.StartLoadEffect(instForEachEffect));
        }
        else
        {
            this.InstantiateEffectByID(int.Parse(name), position, rotation, scale, parent, func);
        }
    }

    private void CreateCombinationEffectObject(EffectCreateParams param, List<MEffectCombinationGroup> effectCombinationGroup)
    {
        this.EeffectSync = this.ECreateCombinationEffectObject(param, effectCombinationGroup).GetEnumerator();
        this.EeffectSync.MoveNext();
    }

    /// <summary>
    /// The same two-step build as the ID variant, except members are resolved by
    /// effect_resource_name through SetNameAndOptions.
    /// </summary>
    private System.Collections.IEnumerable ECreateCombinationEffectObject(EffectCreateParams param, List<MEffectCombinationGroup> effectCombinationGroup)
    {
        GameObject effectGameObject = new GameObject();
        effectGameObject.name = param.name;
        if (param.parent != null)
        {
            effectGameObject.transform.parent = param.parent;
        }
        effectGameObject.transform.localPosition = param.position + ((!(param.rotation == Vector3.zero)) ? new Vector3(-param.offset.x, param.offset.y, param.offset.z) : param.offset);
        effectGameObject.transform.localScale = param.scale;
        float finalremovetime = 0f;
        float r_longest = 0f;
        float finalfinishtime = 0f;
        float f_longest = 0f;
        float countup = 0f;
        System.Collections.IEnumerator sync = this.EeffectSync;
        foreach (MEffectCombinationGroup group in effectCombinationGroup)
        {
            EffectCreateParams eparam = new EffectCreateParams();
            eparam.SetNameAndOptions(group.effect_resource_name);
            eparam.SetScale(group.scale);
            eparam.SetOffset(group.offset);
            eparam.SetMaterialProperty(group.shader, group.color, group.color_mix_rate);
            eparam.position = Vector3.zero;
            eparam.rotation = Vector3.zero;
            eparam.parent = effectGameObject.transform;
            eparam.delay = group.delay_time / 10f;
            eparam.onCreateComplete = delegate(GameObject ef)
            {
                countup += 1f;
                RemoveTimeEffect removeTimeEffect = ef.GetComponent<RemoveTimeEffect>();
                r_longest = ((eparam.delay + removeTimeEffect.totalOfTime <= r_longest) ? r_longest : (eparam.delay + removeTimeEffect.totalOfTime));
                f_longest = ((eparam.delay + removeTimeEffect.finishtime <= f_longest) ? f_longest : (eparam.delay + removeTimeEffect.finishtime));
                if (countup == (float)effectCombinationGroup.Count)
                {
                    if (removeTimeEffect != null && removeTimeEffect.enabled)
                    {
                        finalremovetime = r_longest;
                        finalfinishtime = f_longest;
                    }
                    sync.MoveNext();
                }
            };
            if (!this.IsAlreadyLoading(eparam))
            {
                base.StartCoroutine(this.StartLoadEffect(eparam));
            }
        }
        yield return null;
        RemoveTimeEffect removeTimeEffectOnGlobal = effectGameObject.AddComponent<RemoveTimeEffect>();
        removeTimeEffectOnGlobal.totalOfTime = r_longest;
        removeTimeEffectOnGlobal.finishtime = f_longest;
        removeTimeEffectOnGlobal.sendRemoveTimeEffect += delegate(GameObject g)
        {
            Resources.UnloadUnusedAssets();
        };
        if (param.onCreateComplete != null)
        {
            param.onCreateComplete(effectGameObject);
        }
        yield break;
    }

    /// <summary>
    /// Finds the combination by name alone, then gathers member rows with the same full-table scan
    /// as the ID variant.
    /// </summary>
    private bool CreateCombinationEffect(EffectCreateParams param)
    {
        if (MasterData.effectCombinationHb.ContainsKey(param.name))
        {
            int effect_combination_group_id = ((MEffectCombination)MasterData.effectCombinationHb[param.name]).m_effect_combination_group_id;
            Func<DictionaryEntry, bool> predicate = (DictionaryEntry kvp) => ((MEffectCombinationGroup)kvp.Value).effect_combination_group_id == effect_combination_group_id;
            List<MEffectCombinationGroup> effectCombinationGroup = MasterData.effectCombinationGroupHb.Cast<DictionaryEntry>().Where(predicate).Select((DictionaryEntry kvp) => (MEffectCombinationGroup)kvp.Value).ToList<MEffectCombinationGroup>();
            this.CreateCombinationEffectObject(param, effectCombinationGroup);
            return true;
        }
        return false;
    }
}
