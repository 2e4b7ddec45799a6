/*
 * Helpful fire-attack boost with the FIREATTACK conflict type that handles its own removal.
 */
using UnityEngine;

public class FireAttributeAttackUpAdditionalEffect : AdditionalHelpfulEffect
{

    public FireAttributeAttackUpAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.FIREATTACK;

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
