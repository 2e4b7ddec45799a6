/*
 * Creates, removes and switches two aura effects that hang as direct children of a battle unit's
 * GameObject. The create methods spawn an effect through EffectManager and give it a fixed name in
 * the spawn callback. The remove and mode methods find the aura again by that name with
 * transform.Find. They therefore do nothing for an aura whose callback has not yet run, or that
 * was never created.
 */
using UnityEngine;

public class BattleAuraController{

    // 無限城
    private const string UnlimitedAuraName  = "unlimited_aura";
    private const string BossAuraName       = "boss_aura";
    /// <summary>
    /// Child of the unlimited aura that SetUnlimitedAuraMode turns on for IDLE and off for ATTACK.
    /// </summary>
    private const string parts1Name = "efyui_arua01_offset";

    public void CreateUnlimitedAura(GameObject go, int awakedNum, int layer){

        // The resource name comes from master data for the awakening count; a null or empty result
        // means this count has no aura and nothing is spawned.
        var resourcePath = Game.GlobalData.MasterData.GetMCharacterAwakeAuraResourceName(awakedNum);
        if (!string.IsNullOrEmpty(resourcePath)){
            
            EffectManager.Instance.InstantiateEffect(resourcePath, Vector3.zero, Vector3.one, go.transform, (ef) => {

                ef.name = UnlimitedAuraName;
                // The layer is set recursively so that every nested part of the effect renders on
                // the caller's layer, not only the root.
                BattleSceneUtil.ChangeLayerRecursively(ef.transform, layer);
            });
        }
    }

    // ボスオーラ
    public void CreateBossAura(GameObject go, BattlePropertyObject battlePropertyObject){

        // Only units whose BattlePlayer is an enemy get a boss aura; the call expects go to carry
        // a BattlePlayer component.
        if (go.GetComponent<BattlePlayer>().playerType != PlayerType.Enemy){
            return;
        }

        // The monster record is looked up by masterID, and only BOSS1 monsters get an aura; other
        // boss types fall through with nothing created.
        var monster = Game.GlobalData.MasterData.monsterHb[battlePropertyObject.masterID] as Game.MasterEntities.MMonster;
        if (monster.boss_type == (int)BossType.BossType_BOSS1){
            
            SpineAsset spineAsset = go.GetComponent<SpineAsset>();

            // Human spine assets always keep this default. Non-human ones choose by monster size:
            // 0 gives y 30, 1 gives y 50, and 2 gives y 80 with z -1999 instead of 1999. Any other
            // size keeps the default.
            Vector3 placePosition = new Vector3(0, 50, 1999);
            if (!spineAsset.isHuman){

                if (monster.size == 0){
                   placePosition = new Vector3(0, 30, 1999);
                   
                }else if (monster.size == 1){
                   placePosition = new Vector3(0, 50, 1999);
                   
                }else if (monster.size == 2){
                   placePosition = new Vector3(0, 80, -1999);
                }
            }

            // Elements 1, 2 and 3 each map to one effect. Element 4 and any other value leave the
            // name empty, so the check below skips creation.
            var resourceName = string.Empty;
            if (battlePropertyObject.elementalID == 1){
                resourceName = "efyui_0079";

            }else if(battlePropertyObject.elementalID == 2){
                resourceName = "efyui_0081";
                
            }else if(battlePropertyObject.elementalID == 3){
                resourceName = "efyui_0080";
                
            }else if(battlePropertyObject.elementalID == 4){
                resourceName = string.Empty;
            }
            
            if (!string.IsNullOrEmpty(resourceName)){

                EffectManager.Instance.InstantiateEffect(resourceName, placePosition, Vector3.one, go.transform, (ef) => {

                    ef.name = BossAuraName;
                });
            }
        }
    }

    // 全て削除
    public void DestoryAllAura(GameObject go){

        // Each removal runs on its own, so a missing aura of one kind does not stop the other from
        // being removed.
        DestoryUnlimitedAura(go);
        DestoryBossAura(go);
    }

    // 無限城削除
    public void DestoryUnlimitedAura(GameObject go){

        // Find looks at direct children by exact name; when no aura of that name exists, the call
        // is a no-op.
        Transform unlimitedAura = go.transform.Find(UnlimitedAuraName);
        if(unlimitedAura != null){
            GameObject.Destroy(unlimitedAura.gameObject);
        }
    }

    // ボスオーラ削除
    public void DestoryBossAura(GameObject go){

        Transform bossAura = go.transform.Find(BossAuraName);
        if(bossAura != null){
            GameObject.Destroy(bossAura.gameObject);
        }
    }

    // 無限城モード変更
    public void SetUnlimitedAuraMode(GameObject go, UnlimitedAuraMode mode){

        // The mode is ignored until the aura has been spawned and named.
        Transform unlimitedAura = go.transform.Find(UnlimitedAuraName);
        if (unlimitedAura == null){
            return;
        }

        // IDLE shows the aura with its offset part. ATTACK hides only that part and leaves the
        // root as it is. HIDE hides the whole aura.
        if (mode == UnlimitedAuraMode.IDLE){
        
            // IDLE reactivates the root as well, so it brings the aura back after HIDE and
            // restores the offset part after ATTACK.
            unlimitedAura.gameObject.SetActive(true);
        
            GameObject part1 = unlimitedAura.Find(parts1Name).gameObject;
            part1.SetActive(true);

        }else if(mode == UnlimitedAuraMode.ATTACK){
            
            GameObject part1 = unlimitedAura.Find(parts1Name).gameObject;
            part1.SetActive(false);

        }else if(mode == UnlimitedAuraMode.HIDE){
            
            // Only the root is deactivated; the offset part keeps its own active flag until the
            // next IDLE sets it again.
            unlimitedAura.gameObject.SetActive(false);
        }
    }

    // ボスオーラモード変更
    public void SetBossAuraMode(GameObject go, UnlimitedAuraMode mode){

        Transform bossAura = go.transform.Find(BossAuraName);
        if (bossAura == null){
            return;
        }

        // The boss aura has no separate part, so ATTACK leaves it unchanged; only IDLE and HIDE
        // act on it.
        if (mode == UnlimitedAuraMode.IDLE){
            bossAura.gameObject.SetActive(true);
            
        }else if(mode == UnlimitedAuraMode.HIDE){
            bossAura.gameObject.SetActive(false);
        }
    }
}
