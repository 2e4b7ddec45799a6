/*
 * Registers Spine crossfade times from a character's ready animation to its run, hurt and conjure
 * animations, using the names in its BattlePlayerAnimation; objects without that component are
 * left unchanged.
 */
using UnityEngine;
using Spine;

public class AnimationMixSetter{

    public AnimationMixSetter(){
    }

    public void SetMixMotion(GameObject spineObject) {
        BattlePlayerAnimation battlePlayerAnimation = spineObject.GetComponent<BattlePlayerAnimation>();
        if (battlePlayerAnimation == null) {
            return;
        }
        AnimationObject ao = battlePlayerAnimation.animationObject;
        AnimationStateData  anim = spineObject.GetComponent<SkeletonAnimation>().state.Data;
        MyDebug.Log("mix!!!");
        anim.SetMix(ao.readyAnimation, ao.runAnimation, 0.2f);//不同状态之间切换时间
        anim.SetMix(ao.readyAnimation, ao.hurtAnimation, 0.2f);
        anim.SetMix(ao.readyAnimation, ao.conjureAnimation, 0.1f);
    }
}
