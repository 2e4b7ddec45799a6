using UnityEngine;

/// <summary>
/// Debuff of the ALLATTRIBUTE conflict type, with default priority.
/// </summary>
public class AllAttributeDownAdditionalEffect : AdditionalHarmfulEffect {

    public AllAttributeDownAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.ALLATTRIBUTE;
        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }
}
