/*
 * One entry in the quest item-get list. It fills the name and remark labels, spawns a
 * QuestResultItem icon child, and offers light and effect helpers that QuestItemGetPanelScript
 * drives. The panel calls either setData for a battle drop or setGachaData for a gacha character.
 * That call fills itemData or itemGachaData, which the panel reads afterwards to decide whether to
 * show a popup. OnDestroy removes the spawned icon.
 */
using System;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.QuestResult;
using Game.Scene.Common;

public class QuestItemGetBaseScript : MonoBehaviour
{

	public UILabel nameText;

	public UILabel remarkText;

	private GameObject imageIcon;

	public GameObject lightGo;

	public TweenScale lightChange;

	public BELBattleFinishDropEntity itemData;

	public BEPlayerCharacterInfo itemGachaData;

		private static Action<GameObject> qs;

	// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame

	void Update ()
	{

	}

	/// <summary>
	/// The icon is parented under this object, scaled to 0.9 and placed 210 units to the left.
	/// setGachaData repeats the same layout.
	/// </summary>
	public void setData (BELBattleFinishDropEntity value)
	{
		itemData = value;
		nameText.text = value.name;
		remarkText.text = value.description;
		imageIcon = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/QuestResultItem"));
		imageIcon.name = "dropItem_clone";
		imageIcon.transform.parent = gameObject.transform;
		imageIcon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		imageIcon.transform.localPosition = new Vector3(-210f, 0f);
		QuestResultItem script = imageIcon.GetComponent<QuestResultItem> ();
		script.SetDropItem_new (value);
	}

	public void setGachaData (BEPlayerCharacterInfo value)
	{
		itemGachaData = value;
		// Gacha entries set only the name, so remarkText keeps whatever text it already had.
		nameText.text = value.name;
		imageIcon = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/QuestResultItem"));
		imageIcon.name = "dropItem_clone";
		imageIcon.transform.parent = gameObject.transform;
		imageIcon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		imageIcon.transform.localPosition = new Vector3(-210f, 0f);
		QuestResultItem script = imageIcon.GetComponent<QuestResultItem> ();
		script.SetDropItem_gachaResult (value);
	}

	public void lightOver ()
	{
		// Collapses the light to zero scale before hiding it. showLight only reactivates it and
		// leaves the scale as it is.
		lightGo.transform.localScale = new Vector3(0f, 0f);
		lightGo.SetActive(false);
	}

	public void showLight ()
	{
		lightGo.SetActive(true);
	}

		public void playEffect ()
		{
				// The effect is spawned at the icon's x offset (-210), and in the callback it is
				// moved, with all its children, to the layer named "layer".
				EffectManager.Instance.InstantiateEffect("efyui_3007", new Vector3 (-210f, 0f, -300f), Vector3.one, gameObject.transform, (GameObject ef) =>
				{
					BattleSceneUtil.ChangeLayerRecursively (ef.transform, LayerMask.NameToLayer("layer"));
				});
	}

	void OnDestroy ()
	{
		// imageIcon is null when neither setter has run.
		if (imageIcon != null) {
			Destroy (imageIcon);
		}
	}
}
