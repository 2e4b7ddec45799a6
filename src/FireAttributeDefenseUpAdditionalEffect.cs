/*
 * Helpful fire-defense boost with the FIREDENFENSE conflict type that handles its own removal.
 */
using UnityEngine;

public class FireAttributeDefenseUpAdditionalEffect : AdditionalHelpfulEffect
{

    public FireAttributeDefenseUpAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.FIREDENFENSE;

        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }

    /// <summary>
    /// Does list removal, icon removal, unsubscription and an optional log in place of the base
    /// removal chain.
    /// </summary>
    public override void RemoveAdditionalEffect(bool flag)
    {
        defenderPlayer.additionalHelpfulEffectList.Remove(this);

        if (getIconName() != string.Empty && isRemoveIconImage())
        {
            defenderPlayer.removeAdditionalEffectIcon(getIconName());
        }

        AdditionalEffectManager.GetInstance().DestroyAdditionalEffect(defenderPlayer, this);
        if (flag)
        {
            ShowInfoOnLogPanelForRemove();
        }
    }
}
