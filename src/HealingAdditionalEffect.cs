/*
 * Helpful regeneration effect. When relative, its value is recomputed from max HP on add and each
 * turn. Each turn it logs and displays a capped heal, passes the negated value to ChangeLife,
 * ticks the base, and spawns a visual near the defender.
 */
using UnityEngine;

public class HealingAdditionalEffect : AdditionalHelpfulEffect
{


	public HealingAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.Healing;
		// One below the shared default priority.
		Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT - 1;
	}

	public override void AddAdditionalEffect ()
	{
		if (!isValueFixed)
		{
			CountValue(defenderPlayer.battlePropertyObject.totalOfHp);
		}

		base.AddAdditionalEffect ();
	}
	
	public override void ExecuteForTurn()
	{
		// 計算して、有効化する
		if (!isValueFixed)
		{
			// Recomputed each turn, so a change to max HP is reflected.
			CountValue(defenderPlayer.battlePropertyObject.totalOfHp);
		}

		addHealPoint ();
		// The applied amount comes from additionalEffectValue, while the displayed amount comes
		// from attached_effect_value times max HP.
		defenderPlayer.ChangeLife(-additionalEffectValue);
		base.ExecuteForTurn();
		EffectManager.Instance.InstantiateEffect("efyui_0042", new Vector3(defenderPlayer.originalPosition.x, defenderPlayer.originalPosition.y + 0.15f, defenderPlayer.originalPosition.z - 1999), Vector3.one, GameObject.Find("Battle/Effect").transform, null);
	}

    /// <summary>
    /// Only logs and shows the number; it never changes currentOfHp. With max 1000, current 950 and
    /// value 0.1, 100 exceeds the missing HP, so 50 is shown. At full HP nothing appears.
    /// </summary>
    private void addHealPoint()
    {
        double healPoint = defenderPlayer.battlePropertyObject.totalOfHp * battleMAttachedEffectDetail.attached_effect_value;
        int fixHealPoint = 0;
        if (defenderPlayer.battlePropertyObject.currentOfHp < defenderPlayer.battlePropertyObject.totalOfHp)
        {
            if(defenderPlayer.battlePropertyObject.currentOfHp + (int)healPoint <= defenderPlayer.battlePropertyObject.totalOfHp){
                fixHealPoint = (int)healPoint;
            }else{
                fixHealPoint = defenderPlayer.battlePropertyObject.totalOfHp - defenderPlayer.battlePropertyObject.currentOfHp;
            }
        }
        
        if (fixHealPoint > 0)
        {
            string[] sparam = { defenderPlayer.battlePropertyObject.name, fixHealPoint.ToString() };

            BattleLogUtil.AddLog(6, true, sparam);
            defenderPlayer.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue(fixHealPoint, defenderPlayer.gameObject, new Color(0.23f, 0.89f, 0.22f, 1));
        }
    }
		
	/// <summary>
	/// Does list removal, icon removal, unsubscription and an optional log without the base removal
	/// chain.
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
