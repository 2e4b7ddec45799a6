/*
 * Watches for a long press on a battle player and then shows debug info. Button-down arms
 * `isPress` and resets the timer, and button-up clears both. While the button is held, and the
 * panel reports no press of its own, a ray from the mouse looks for a `BattlePlayer`. Time adds up
 * only on frames where it hits one. After 0.75 s it shows friend or monster info and disarms.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse;
public class BattleGunsight : MonoBehaviour
{
		private BattlePlayer friendTarget;
		private bool isPress = false;
		private float time = 0f;
		private BattlePanel battlePanel;
	
		void Update ()
		{
				if (Input.GetMouseButton (0)) {
			// The panel is looked up lazily, and the lookup is retried on each held frame until it
			// is found.
			if(battlePanel==null){
				battlePanel=(BattlePanel)GameObject.Find("battlePanel").GetComponent(typeof(BattlePanel));
				if(battlePanel==null){
					return;
				}
            }

			if(battlePanel.isPress){
					return;
			}

						Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
						RaycastHit hit;

						// The timer is not reset when the ray moves to another player, so held
						// time carries over between targets.
						if (Physics.Raycast (ray, out hit)) {
								friendTarget = (hit.collider.gameObject as GameObject).GetComponent (typeof(BattlePlayer)) as BattlePlayer;
							
								if (friendTarget == null) {
										return;
								}
								
								if (friendTarget.playerType == PlayerType.Friend) {
						if(isPress){
						time+=Time.deltaTime;
						if(time>=0.75f){
											isPress=false;		
											time=0;
											BattleDebugManager.GetInstance().ShowDebugInfo(friendTarget.gameObject, friendTarget.GetComponent(typeof(BattlePlayer)) as BattlePlayer);			
							}
						}
										
								} else {
										if(isPress){
						time+=Time.deltaTime;
						if(time>=0.75f){
											isPress=false;
											time=0;
											BattleDebugManager.GetInstance().ShowMonsterDebugInfo(friendTarget.gameObject, friendTarget.GetComponent(typeof(BattlePlayer)) as BattlePlayer);
						}	
						}
				
	
						
								}
						}
				}
		if(Input.GetMouseButtonUp(0)){
		isPress=false;
		time=0f;
		}
		// This runs after the held-button block, so timing starts on the frame after the press.
		if(Input.GetMouseButtonDown(0)){	
		isPress=true;
		time=0f;
		}
		}
}
