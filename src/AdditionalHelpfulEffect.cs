/*
 * Marks an effect as helpful: on removal it drops itself from the defender's helpful list, then
 * runs the shared base removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdditionalHelpfulEffect : AdditionalEffect
{

    public AdditionalHelpfulEffect()
    {

    }

    public override void RemoveAdditionalEffect(bool flag)
    {
        defenderPlayer.additionalHelpfulEffectList.Remove(this);
        base.RemoveAdditionalEffect(flag);
    }
}
