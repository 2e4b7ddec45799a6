/*
 * Adds battle animation behaviour to an existing object, plus an initialised random attack action
 * when requested, and returns the same object.
 */
using UnityEngine;

public class SpineAnimationCreator
{
        public GameObject Create(GameObject go, bool isRandomAction)
        {
            BattlePlayerAnimation battlePlayerAnimation = go.AddComponent<BattlePlayerAnimation>();
            if (isRandomAction == true)
            {
                go.AddComponent<BattlePlayerRandomAttackAction>().Init();
            }
            return go;
        }
}
