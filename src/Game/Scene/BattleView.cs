/*
 * Holds the battle view's turn and help flags and restores the main camera when a battle finishes
 * or is lost, through handlers that each take an EngineEvent. Start sets hasHelped and clears
 * attackTurnEnd. Finish, win and lose set attackTurnEnd, and finish also clears hasHelped.
 */
using UnityEngine;
using Game.Events;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse;

namespace Game.Scene 
{
    public class BattleView : MonoBehaviour {

        /// <summary>
        /// moveSmoothTime, moveVelocity and enemyCameraPos are read by none of the methods in this
        /// class.
        /// </summary>
        const int moveSmoothTime = 10;

        public GameObject player1;
        public GameObject player2;
        public GameObject player3;
        public GameObject player4;
        public GameObject player5;
        public GameObject player6;

        public GameObject bgSkillValue;
        private List<GameObject> players;

        public GameObject totalSkillValue;

        public GameObject helpButton;
        public GameObject itemButton;
        
        public GameObject shadowLayer;
        private float shadowAlpha;
        private bool shadowTween;

        private int totalSkillPoint;
        
        private Vector3 mainCameraInitialPos;
        private Vector3 enemyCameraPos;

        private GameObject enemyMap;
        Vector3 moveVelocity;

        private bool attackTurnEnd;
        private bool enemyAttack;
        private bool hasHelped;
        private GameObject splitterLine;
        private static GameObject theLine;

        public void RestBattle(bool win) {
        }

        public void ResetPlayerButtonAnimation(){
        }

        private void OnBattleStart(EngineEvent e) {
            hasHelped = true;
            attackTurnEnd = false;
            
        }
        
        private void OnBattleFinish(EngineEvent e) {
            // The camera goes back to mainCameraInitialPos; nothing in this class assigns that
            // field, so it keeps whatever value it already holds.
            Camera.main.transform.localPosition = mainCameraInitialPos;
            attackTurnEnd = true;
            hasHelped = false;
            // Resets the help button's tint along with the cleared hasHelped flag.
            helpButton.GetComponent<UISprite>().color = Color.white;
        }
        
        private void OnSpFinish(EngineEvent e){
        }
        
        private void OnEnemyStart(EngineEvent e) {
        }
        
        private void OnBattleWin(EngineEvent e) {
            attackTurnEnd = true;
        }
        
        private void OnBattleLose(EngineEvent e) {
            // The enemy map and splitter line are shown again only if enemyMap is set;
            // splitterLine is then expected to be set as well.
            if (enemyMap != null) {
                enemyMap.SetActive(true);
                splitterLine.SetActive(true);
            }
            attackTurnEnd = true;
            Camera.main.transform.localPosition = mainCameraInitialPos;
        }
        
        private void OnSwitchFinish(EngineEvent e) {
        }

    }

}
