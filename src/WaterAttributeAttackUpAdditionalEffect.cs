/// <summary>
/// Helpful WATERATTACK effect with priority 3. Its removal detaches it from the helpful list, drops
/// its icon, destroys it and logs when flag is set. Unlike the stat effects, it has no stored value
/// to restore.
/// </summary>
public class WaterAttributeAttackUpAdditionalEffect : AdditionalHelpfulEffect
{
	public WaterAttributeAttackUpAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.WATERATTACK;
		Priority = 3;
	}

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
