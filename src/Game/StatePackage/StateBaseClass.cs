/*
 * Base status effect that counts down roundCount and runs the subclass hook calulateFun once per
 * counted round.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Language;

namespace Game.StatePackage
{    
    public class StateBaseClass
    {
        public string name;                     //状态名称
        public int type;                        //状态类型
        public int roundCount;                  //可以影响的回合数
        public string dericption;               //对状态的描述
        public int value;

        public StateBaseClass()
        {


        }

        public StateBaseClass(object dataVo)
        {

        }


        /// <summary>
        /// 总的回合对每个状态的计算
        /// </summary>
        public void calculate(object target)
        {
            // A roundCount of 0 or below does nothing; with roundCount 3 the hook runs on three
            // calls and the count ends at 0, where StateContral removes the state.
            if (roundCount > 0)
            {
                roundCount--;
                calulateFun(target);
            }


        }

        /// <summary>
        /// 不同的状态实现不同的计算
        /// </summary>
        virtual public void calulateFun(object target)
        {
            
        }
    }
}
