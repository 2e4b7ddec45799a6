/*
 * Harmful effect lowering fire-attribute attack, with the FIREATTACK conflict type.
 */
using UnityEngine;

public class FireAttributeAttackDownAdditionalEffect : AdditionalHarmfulEffect
{

    public FireAttributeAttackDownAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.FIREATTACK;

        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }
}
