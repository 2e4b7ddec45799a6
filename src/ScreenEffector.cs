/*
 * Runs full-screen effects such as fades and flashes, each kept by name as a child object driven
 * by an IScreenEffectPlayer. SetEffectPlayer must register a name before Play or Stop can act on
 * it. Play enables the component and hands the child to its player. Stop ends the player, forgets
 * it, then hides or destroys the child, and disables the component once no child is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenEffector: MonoBehaviour
{
	public GameObject fade;

	private static ScreenEffector _instance	= null;

	//key GameObject
	private Dictionary<string,GameObject> effectDic;

	private Dictionary<string,IScreenEffectPlayer> effectPlayer;

	//--------------------------------------------------------

	/// <summary>
	/// UI camera.
	/// </summary>
	[HideInInspector]
	public Transform TargetCamera
	{
		get{
			// Setting the camera reparents the effector and resets its local position and scale,
			// so it sits at the camera's origin.
			return transform.parent;
		}
		set{
			transform.parent = value;
			transform.localPosition	= Vector3.zero;
			transform.localScale	= Vector3.one;
		}
	}
	public static ScreenEffector Instance
	{
		get{
			// Created lazily. An existing "Battle/ScreenEffect" object is reused, otherwise one is
			// built under "UI Root/Battle", which must exist. Init runs so the dictionaries exist
			// before any other call.
			if(_instance == null)
			{
				GameObject   gameObject = GameObject.Find("Battle/ScreenEffect");
				if(gameObject == null)
				{
					gameObject = new GameObject();
					gameObject.transform.parent = GameObject.Find("UI Root/Battle").transform;
					gameObject.transform.localPosition	= new Vector3(0,0,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					gameObject.name	= "ScreenEffect";
				}
				_instance = gameObject.AddComponent<ScreenEffector>();
				_instance.Init();
			}
			return _instance;
		}
	}

	public void Init()
	{
		effectDic	= new Dictionary<string, GameObject>();
		effectPlayer	= new Dictionary<string, IScreenEffectPlayer>();

		 // With both dictionaries still empty, this disables the component until Play turns it
		 // back on.
		 CheckIfAnyEffectIsValid();
	}

	//--------------------------------------------------------

	public void SetEffectPlayer<Type>(string name,Type t) where Type: IScreenEffectPlayer
	{
		if(!effectPlayer.ContainsKey(name))
			effectPlayer.Add(name,t);
		else
			effectPlayer[name]	= t;

		// Registering a name again destroys its old child and builds a fresh one, so nothing the
		// previous player left behind is reused.
		if(!effectDic.ContainsKey(name))
			effectDic.Add(name,CreateScreenObject(name));
		else
		{
			UnityEngine.Object.Destroy(effectDic[name]);
			effectDic[name]	= CreateScreenObject(name);
		}
		GameObject gameObject	= effectDic[name];
		effectPlayer[name].Init(gameObject);
	}

	public void Play(string name,Action onFinish)
	{
		enabled	= true;
		// Throws KeyNotFoundException when no effect object exists for the name.
		GameObject gameObject	= effectDic[name];
		gameObject.SetActive(true);
		effectPlayer[name].Play(gameObject,onFinish);
	}

	public void Stop(string name,bool isDestroy = false)
	{
		if(!effectPlayer.ContainsKey(name)) return;

		GameObject gameObject	= effectDic [name];
		effectPlayer[name].Stop(gameObject);
		// The player is removed in both branches, so the name must be registered again before the
		// next Play.
		effectPlayer.Remove(name);

		if(isDestroy)
		{
			effectDic.Remove(name);
			UnityEngine.Object.Destroy(gameObject);
		}
		else
			gameObject.SetActive(false);

		CheckIfAnyEffectIsValid();
	}
	public void SetLayerZ(string name,float z)
	{
		// Creates the child if it is missing, so z can be set before a player exists. A later
		// SetEffectPlayer replaces that child with a new one at z 0.
		if(!effectDic.ContainsKey(name))
			effectDic.Add(name,CreateScreenObject(name));
				
		Vector3 v	= effectDic[name].transform.localPosition;
		v.z	= z;
		effectDic[name].transform.localPosition	=v;
	}

	//--------------------------------------------------------

	private GameObject CreateScreenObject(string name)
	{
		GameObject gameObject		= new GameObject();
		gameObject.transform.parent	= this.gameObject.transform;
			
		gameObject.transform.localScale	= new Vector3(1,1,1);
		gameObject.transform.localPosition	= new Vector3(0,0,0);

		gameObject.name		= name;
		return gameObject;
	}

	private void CheckIfAnyEffectIsValid()
	{
		foreach( GameObject gameObject in  effectDic.Values )
		{
			if(gameObject.activeSelf) return;
		}
		enabled	= false;
	}

	void Refresh()
	{
	}

	public void BlackFadeOut(string idname,Action onFinish = null)
	{
		ScreenEffectPlayerFade player = new ScreenEffectPlayerFade ();
		player.time					= 0.8f;
		player.color				= Color.black;
		player.beginAlpha			= 0.0f;
		player.endAlpha				= 0.5f;
		ScreenEffector.Instance.TargetCamera = Camera.main.transform;
		ScreenEffector.Instance.SetEffectPlayer<ScreenEffectPlayerFade> (idname,player);
		ScreenEffector.Instance.SetLayerZ (idname,4000f);
		// The overlay is not stopped here, so it stays at half-alpha black until this name is
		// stopped or registered again, as BlackFadeIn with the same idname does.
		ScreenEffector.Instance.Play (idname, ()=>{
			if(onFinish != null) onFinish();
		});
	}
	public void BlackFadeIn(string idname,Action onFinish = null)
	{
		ScreenEffectPlayerFade player = new ScreenEffectPlayerFade ();
		player.time					= 1.5f;
		player.color				= Color.black;
		player.beginAlpha			= 0.5f;
		player.endAlpha				= 0.0f;
		ScreenEffector.Instance.TargetCamera = Camera.main.transform;
		ScreenEffector.Instance.SetEffectPlayer<ScreenEffectPlayerFade> (idname,player);
		ScreenEffector.Instance.SetLayerZ (idname,4000f);
		ScreenEffector.Instance.Play (idname, ()=>{
			ScreenEffector.Instance.Stop(idname);
			if(onFinish != null) onFinish();
		});
	}

	public void Flash(string idname,Color col,Action onFinish = null)
	{
		ScreenEffectPlayerFade player = new ScreenEffectPlayerFade ();
		player.time					= 0.1f;
		// Starts at the color's own alpha, fades to zero over 0.1 seconds, then stops the effect.
		player.beginAlpha			= col.a;
		player.endAlpha				= 0.0f;
		player.color				= col;
		ScreenEffector.Instance.TargetCamera = Camera.main.transform;
		ScreenEffector.Instance.SetEffectPlayer<ScreenEffectPlayerFade> (idname,player);
		ScreenEffector.Instance.SetLayerZ (idname,4000f);
		ScreenEffector.Instance.Play (idname, ()=>{
			ScreenEffector.Instance.Stop(idname);
			if(onFinish != null) onFinish();
		});
	}
}
