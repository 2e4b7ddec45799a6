/*
 * Tags a spawned gem with the battle player who collects it.
 */
using UnityEngine;

public class BattleGemGold : MonoBehaviour
{
	public BattlePlayer battlePlayer;
	
	public BattleGemGold ()
	{
	}
}
