/*
 * Marks an effect as harmful: on removal it drops itself from the defender's harmful list, then
 * runs the shared base removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdditionalHarmfulEffect : AdditionalEffect
{

    public AdditionalHarmfulEffect()
    {

    }

    public override void RemoveAdditionalEffect(bool flag)
    {
        defenderPlayer.additionalHarmfulEffectList.Remove(this);
        base.RemoveAdditionalEffect(flag);
    }
}
