/*
 * Helpful wind-attack effect with conflict type WINDATTACK and priority 3. Removal takes it off
 * the defender's helpful list, drops its icon when it has one and may be removed, destroys it
 * through the effect manager, and logs only when flagged.
 */
using UnityEngine;

public class WindAttributeAttackUpAdditionalEffect : AdditionalHelpfulEffect{
    public WindAttributeAttackUpAdditionalEffect(){
        this.additionalEffectType = ConflictRelationType.WINDATTACK;
        this.Priority = 3;
    }
    public override void RemoveAdditionalEffect(bool flag){
        this.defenderPlayer.additionalHelpfulEffectList.Remove(this);
        if(this.getIconName () != string.Empty && isRemoveIconImage()){
            defenderPlayer.removeAdditionalEffectIcon(this.getIconName());
        }
        AdditionalEffectManager.GetInstance().DestroyAdditionalEffect(this.defenderPlayer,this);
        if(flag){
            ShowInfoOnLogPanelForRemove();
        }
    }
}
