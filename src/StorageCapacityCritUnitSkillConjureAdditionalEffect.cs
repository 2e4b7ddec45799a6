/// <summary>
/// Helpful effect that marks itself for sending when one count remains. Each turn it unsubscribes
/// from the manager's per-turn event, calls CheckTime and sets isSend if remainCount is 1.
/// playeEffect is a public route to ShowEffect.
/// </summary>
public class StorageCapacityCritUnitSkillConjureAdditionalEffect : AdditionalHelpfulEffect
{
	/// <summary>
	/// Set to true only in ExecuteForTurn; nothing here resets it.
	/// </summary>
	public bool isSend;

	public StorageCapacityCritUnitSkillConjureAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
	}

	public void playeEffect()
	{
		ShowEffect();
	}

	public override void ExecuteForTurn()
	{
		// Unsubscribes first, so later turns no longer reach this method through that event.
		AdditionalEffectManager.GetInstance().executeAdditionalEffectForTurn -= new AdditionalEffectManager.ExecuteAdditionalEffectForTurn(ExecuteForTurn);
		CheckTime();
		if (remainCount() == 1)
		{
			isSend = true;
		}
	}
}
