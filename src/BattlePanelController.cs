/*
 * Thin facade over the BattlePanel component. Init finds the scene object named battlePanel once
 * and caches its BattlePanel. Each public method besides Init passes its arguments unchanged to
 * the matching BattlePanel method and returns its result where there is one. Init has to run
 * before any other call, because the cached reference stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePanelController
{
	private BattlePanel battlePanel;
	public BattlePanelController()
	{
		
	}
	
	public void Init()
	{
		// GameObject.Find only sees active objects, so the battlePanel object must exist and be
		// active when Init runs.
		battlePanel=GameObject.Find("battlePanel").GetComponent<BattlePanel>();
	}

	public void UpdateSwordSkillBar()
	{
		battlePanel.UpdateSwordSkillBar();
	}

    public void UpdateSingleSwordSkillBar(BattlePlayer battlePlayer)
    {
        battlePanel.UpdateSingleSwordSkillBar(battlePlayer);
    }

    public void UpdateUnitSkillPointBar(BattlePlayer battlePlayer, List<double> unitSkillPointList)
    {
        battlePanel.UpdateUnitSkillPointBar(battlePlayer, unitSkillPointList);
    }

    public void UpdateHPBar(BattlePlayer battlePlayer, float value)
    {
        battlePanel.UpdateHPBar(battlePlayer, value);
    }

    public void UpdateNextComboElement(Hashtable hashtable)
    {
        battlePanel.UpdateNextComboElement(hashtable);
    }

    public void RemoveSingleEvent(BattlePlayer battlePlayer, bool hasDead = false)
    {
        battlePanel.RemoveSingleEvent(battlePlayer, hasDead);
    }

    public void AddSingleEvent(BattlePlayer battlePlayer, bool reBorn = false)
    {
        battlePanel.AddSingleEvent(battlePlayer, reBorn);
    }

    public void DisableBattlePanel(BattlePlayer battlePlayer)
    {
        battlePanel.DisableBattlePanelByBattlePlayer(battlePlayer);
    }

    public GameObject getGameObjectByPlayer(BattlePlayer battlePlayer)
    {
        return battlePanel.GetBattlePanelPlayer(battlePlayer);
    }

    public void ShowBattlePanelLight(BattlePlayer battlePlayer)
    {
        battlePanel.ShowBattlePanelLight(battlePlayer);
    }

}
