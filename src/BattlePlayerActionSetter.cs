/*
 * Builds the animation clip names for a battle character. SetBattlePlayerActionName derives every
 * action clip from one motion resource name by adding a suffix. The win animation list is then set
 * by sex, or by a fixed override for a few avatar resource names.
 */
using System.Collections.Generic;

/// <summary>
/// 根据不同的角色配置 不同的动画
/// </summary>
public class BattlePlayerActionSetter {

	//所有wink动作名
	private List<string> winAnimationForAll;
	//男性的wink动作名
	private List<string> winAnimationForBoy;
	//女性的wink动作名
	private List<string> winAnimationForGirl;

	/// <summary>
	/// The boy and girl lists split the six names of the full list into two groups of three.
	/// </summary>
	public BattlePlayerActionSetter (){
		winAnimationForAll=new List<string>{
			"Win01_A","Win01_B","Win01_C","Win01_D","Win01_E","Win01_F"
		};
		winAnimationForBoy=new List<string>{
			"Win01_A","Win01_C","Win01_D"
		};
		winAnimationForGirl=new List<string>{
			"Win01_B","Win01_E","Win01_F"
		};
	}


	/// <summary>
	/// Each name is motionResourceName plus a fixed suffix, so a motion name of abc gives
	/// abc_Run_A, abc_Attack_A and so on. The sword skill list holds only the single _Swordskill_A
	/// clip.
	/// </summary>
	public AnimationObject SetBattlePlayerActionName(string motionResourceName){
		AnimationObject animationObject=new AnimationObject{
			runAnimation=motionResourceName + "_Run_A",
			normalAttackAnimation=motionResourceName +"_Attack_A",
			readyAnimation=motionResourceName +"_Ready_A",
			kneelAnimation=motionResourceName +"_Down_A",
			hurtAnimation=motionResourceName +"_Damage_A",
			deadAnimation=motionResourceName +"_Dying_A",
			conjureAnimation=motionResourceName +"_Function_A",
			unitSkillAnimation=motionResourceName +"_Swordskill_A",
			standAnimation=motionResourceName +"_Stand_A",
			comboAttackAnimation=motionResourceName +"_Combo_A",
            backstepAnimation=motionResourceName +"_Backstep_A",
			swordSkillAnimation=new List<string>{
				motionResourceName +"_Swordskill_A"
			},
		};


		return animationObject;
	}

	//根据性别配置victory动作 1--男， 2--female
	public void SetWinAnimationBySex(AnimationObject animationObject , int sex){
		// Sex 1 takes the boy list and any other value takes the girl list. The AnimationObject
		// gets a reference to the setter's own list, not a new list.
		if(sex==1){
			animationObject.winAnimation=winAnimationForBoy;
		}
		else{
			animationObject.winAnimation=winAnimationForGirl;
		}
	}

	//根据avatarResourceName配置victory动作
	public void SetWinAnimationByAvatarResourceName(AnimationObject animationObject , string avatarResourceName){
		// Avatar names not listed here leave winAnimation unchanged, so an earlier
		// SetWinAnimationBySex result stays in place for them.
		switch(avatarResourceName){
			case "10440140":animationObject.winAnimation=SetExceptWinAnimation("Win01_A" , 1); break;
			case "10120140":animationObject.winAnimation=SetSingleWinAnimation("Win01_C");break;
			case "20440140":animationObject.winAnimation=SetExceptWinAnimation("Win01_A",1); break;
			case "30530140":animationObject.winAnimation=SetSingleWinAnimation("Win01_C"); break;
			case "10120250":animationObject.winAnimation=SetSingleWinAnimation("Win01_C"); break;
		}
	}

	//设置单一胜利动作
	private List<string> SetSingleWinAnimation(string winAnimationName){
		List<string> newWinAnimation=new List<string>{winAnimationName};
		return newWinAnimation;
	}

	//设置不含有某个胜利动作的动作
	private List<string> SetExceptWinAnimation(string winAnimationName , int sex){
		List<string> newWinAnimation=null;
		switch(sex){
		case 0:newWinAnimation=winAnimationForAll;break;
		case 1:newWinAnimation=winAnimationForBoy;break;
		case 2:newWinAnimation=winAnimationForGirl;break;
		}
		newWinAnimation.Remove(winAnimationName);
		return newWinAnimation;
	}
}
