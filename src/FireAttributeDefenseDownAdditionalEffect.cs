/*
 * Harmful effect lowering fire-attribute defense, with the FIREDENFENSE conflict type.
 */
using UnityEngine;

public class FireAttributeDefenseDownAdditionalEffect : AdditionalHarmfulEffect {

    public FireAttributeDefenseDownAdditionalEffect()
	{
        additionalEffectType = ConflictRelationType.FIREDENFENSE;

        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
	}
}
