/*
 * Links a target button object to the BattlePlayer it selects; TargetButtonController.Init fills
 * it.
 */
using UnityEngine;

public class TargetButton : MonoBehaviour
{
	public BattlePlayer battlePlayer;
}
