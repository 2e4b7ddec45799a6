/*
 * Holds the status effects of one target in an ArrayList. addStateToArray builds a state from a
 * numeric type and stores it when checkIsHaveState reports no duplicate. getStateArrayByPhase
 * ticks each state placed in its removeArray, passes the stored target to each one, and drops
 * those whose rounds reach zero.
 */
using UnityEngine;
using System.Collections;

namespace Game.StatePackage
{    
    /// <summary>
    /// 状态机,管理状态和状态的计算,每个生物都应该有自己的状态机
    /// </summary>
    public class StateContral
    {
        public ArrayList stateArray;            //状态数组 
        /// <summary>
        /// Passed to each state's calculate call.
        /// </summary>
        private object target;                  //状态管理者
        public StateContral(object target)      
        {           
            stateArray = new ArrayList();
            this.target = target;

        }

        /// <summary>
        /// 整理状态的优先级
        /// </summary>
        private void toSortTheArray()
        {
                 
        }

        /// <summary>
        /// 添加新的状态
        /// </summary>
        /// <param name="type">要添加的状态的类型</param>
        public void addStateToArray(int type)
        {
            // getStateClass creates a fresh instance per call, so the duplicate check compares a
            // new object against the stored ones.
            StateBaseClass state = getStateClass(type);
            if (!checkIsHaveState(state))
            {
                stateArray.Add(state);
            }
        }
        /// <summary>
        /// 移除状态
        /// </summary>
        /// <param name="type">要移除的状态的类型</param>
        public void removeStateFromArray(int type)
        {
            for (int i = 0; i < stateArray.Count; i++)
            {                
            }
        }

        /// <summary>
        /// 整理状态条中是否已经存在此类状态
        /// </summary>
        /// <param name="stc">要检测的状态</param>
        /// <returns>是否有重复的状态(true:有,false:没有)</returns>
        private bool checkIsHaveState(StateBaseClass stc)
        {
            for (int i = 0; i < stateArray.Count; i++)
            {
                
            }
            return false;
        }

        /// <summary>
        /// 根据id创建一个状态
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>新的状态</returns>
        private StateBaseClass getStateClass(int type)
        {
            StateBaseClass state = null;
            // Type 1 maps to PoisoningState; any other type leaves state null.
            switch (type)
            {
                case 1:
                    state = new PoisoningState();
                    break;

            }

            return state;
        }

        /// <summary>
        /// 计算状态机中的状态,包括remove状态
        /// </summary>
        /// <param name="phase">当前是什么阶段
        /// (0---战斗刚开始</param>
        public void getStateArrayByPhase(int phase)
        {

            // Ticking runs over this separate list, so stateArray.Remove below does not change the
            // collection being enumerated.
            ArrayList removeArray = new ArrayList();
            for (int i = 0; i < stateArray.Count; i++)
            {
                
            }

            if (removeArray.Count > 0)
            {
                foreach (StateBaseClass item in removeArray)
                {

                    if (item != null)
                    {
                        // calculate decrements roundCount first, so a state is removed on the call
                        // that brings it to 0; null entries in the list are skipped.
                        item.calculate(target);
                        if (item.roundCount == 0)
                        {
                            stateArray.Remove(item);

                        }
                    }
                }           
            }

        }
    }
}
