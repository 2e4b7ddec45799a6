/*
 * Poisoning status that StateContral.getStateClass creates for type 1, inheriting the round
 * countdown of StateBaseClass and overriding calulateFun as its per-round hook.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.GlobalData;
using Game.Language;
 
namespace Game.StatePackage
{    
    public class PoisoningState : StateBaseClass
	{
        public PoisoningState()
            : base()
        {
            
        }
        public PoisoningState(object target)            
            : base(target)
        {
            
        }
        //每个回合中毒需要进行的操作
        override public void calulateFun(object target)
        {
            
        }
    }
}
