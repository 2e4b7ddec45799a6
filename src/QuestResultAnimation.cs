/*
 * Provides tween helpers for the quest result screen. createAnimation attaches a
 * SliderBarAnimation, which tweens a slider's value with HOTween and removes itself when done.
 * LabelTextAnimation counts a numeric label up or down in steps driven by Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene;
using Game.Scene.Common;
using Game.BusinessEntities;
using Holoville.HOTween;

public class QuestResultAnimation {

}

public class AnimationContraller : MonoBehaviour {
	public static void createAnimation(GameObject go,UISlider slider,float toPosion,float time,BELGeneralAPILogic.FunctionDel callBack){
		SliderBarAnimation animation = go.AddComponent<SliderBarAnimation>();
		// The caller's callback is stored as the return function and AnimationOver as the other
		// one. On completion the caller is told first, and the component is destroyed afterward;
		// both receive the component as obj.
		animation.startAnimation(slider, toPosion, AnimationOver, time, callBack);
	}
	
	private static void AnimationOver(bool success,object obj){
		SliderBarAnimation slider = obj as SliderBarAnimation;
		UnityEngine.Object.Destroy(slider);
	}
}

//slider的动画执行
public class SliderBarAnimation:MonoBehaviour{
	private BELGeneralAPILogic.FunctionDel callBackFun = null;
	private BELGeneralAPILogic.FunctionDel returnFun = null;
	public void startAnimation(UISlider go,float toPosion,BELGeneralAPILogic.FunctionDel _callBack,float time, BELGeneralAPILogic.FunctionDel _returnFun)
	{
		callBackFun = _callBack;
		returnFun = _returnFun;
		HOTween.To(go, time, new TweenParms().Prop("value",toPosion).OnComplete(completedFun));
	}

	private void completedFun()
	{
		if(returnFun!=null)
		{
			returnFun(true,this);
		}
		if(callBackFun!=null)
		{
			callBackFun(true,this);
		}
	}
}

public class LabelTextAnimation : MonoBehaviour{

	private List<int> numList = new List<int>();
	private UILabel label;
	private bool action = false;
	private BELGeneralAPILogic.FunctionDel callBack;

	private int count = 0, flagCount = 0;
	
	private bool isAdd;//true为加，false为减

	private int addNum = 0;
	private int listCount = 0;
	/** 动画间隔时间 */
	public float delayTimeCount = 0.03f;
	private float delayTime = 0;
	public bool combo = false;
	private int comboCount = 0;

	void Update(){
		if(action){
			delayTime += Time.deltaTime;
			// Steps run once every delayTimeCount seconds, not every frame.
			if(delayTime>delayTimeCount)
			{
				delayTime = 0;
				beginPlay();
			}
		}
	}

	public void startAnimation(UILabel _label,int changeNum,bool _isAdd,BELGeneralAPILogic.FunctionDel _callBack){
		label = _label;
		isAdd = _isAdd;
		callBack = _callBack;
		
		comboCount = changeNum;
		
		// Keeps each decimal digit of changeNum, most significant first. The label text must parse
		// as an int at every step.
		char[] chars = changeNum.ToString().ToCharArray();
		for(int i = 0;i<chars.Length;i++){
			numList.Add(int.Parse(chars[i].ToString()));
		}
		
		listCount = numList.Count;
		
		action = true;
	}
	
	private void beginPlay(){
		if(combo)
		{//combo的动画，每次加1
			if(comboCount>0)
			{
				comboCount--;
				int num2 = int.Parse(label.text) + 1;
				label.text = num2 + "";
			}else{
				action = false;
				if(callBack!=null)
				{
					callBack(true,this);
				}
			}
		}else{
			// Non-combo mode works digit by digit, starting from the units: getNum pops the last
			// digit and multiplies the step by ten each time. For example, with 23 there are three
			// ticks of +1, then two of +10. The next, empty pop raises flagCount past listCount
			// and ends with the callback, for a total of 23.
			if(count == 0){
				count = getNum();
			}
			
			if(flagCount>listCount)
			{
				action = false;
				if(callBack!=null)
				{
					callBack(true,this);
				}
			}else if(count>0)
			{
				if(isAdd)
				{
					label.text = (int.Parse(label.text) + addNum) + "";
				}else{
					label.text = (int.Parse(label.text) - addNum) + "";
				}
				count--;
			}
		}

	}
	
	private int getNum(){
		int num = 0;
		if(numList.Count>0)
		{
			num = numList[(numList.Count-1)];
			numList.RemoveAt(numList.Count-1);
			if(addNum==0){
				addNum = 1;
			}else{
				addNum = addNum*10;
			}
		}
		flagCount+=1;
		return num;
	}
	
	public void Destroy(){
		
	}
}
