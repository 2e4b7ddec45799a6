/*
 * Makes an idle battle character attack at random. Init caches the animation component and
 * subscribes to Spine events, and it has to run before the first Update. Update now and then
 * starts a one-shot attack, and the AttackComplete event sends the character back to its looping
 * stand.
 */
using UnityEngine;

public class BattlePlayerRandomAttackAction : MonoBehaviour {

	private BattlePlayerAnimation battlePlayerAnimation;
	private bool isAction;

	private int RandomNum;


	// Use this for initialization
	public void Init()
	{
		battlePlayerAnimation=this.gameObject.GetComponent<BattlePlayerAnimation>();
		this.gameObject.GetComponent<SkeletonAnimation>().state.Event+=StateEventHandler;

	}

	private void StateEventHandler(Spine.AnimationState state , int trackIndex , Spine.Event e){
		if(e.ToString()=="AttackComplete") {
			GetBattlePlayerAttackComplete();
		}
	}

	private void GetBattlePlayerAttackComplete(){
		isAction=false;
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.standAnimation,true);
	}


	void Update()
	{
		
		// Range(0,1000) returns 0 to 999, so the chance is 1 in 1000 per frame, about once every
		// 16 to 17 seconds at 60 fps. isAction blocks a new attack until AttackComplete arrives.
		if(!isAction && UnityEngine.Random.Range(0,1000)==0 ){
			isAction=true;
			battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.normalAttackAnimation,false);
			
		}
	}

	void OnDestroy(){
		this.gameObject.GetComponent<SkeletonAnimation>().state.Event-=StateEventHandler;
	}



}
