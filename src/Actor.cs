/*
 * Unity component whose virtual CreateBehavior does nothing unless overridden.
 */
using UnityEngine;

public class Actor : MonoBehaviour, IActor {
	public Actor(){}
	
	public virtual void CreateBehavior(Actor sender, Actor receiver,  string behaviorName)
	{  
	
	}
}
