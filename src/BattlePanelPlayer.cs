/*
 * View for one player's slot on the battle panel. It holds flags and references that other code
 * sets. In Awake it fills any reference left unassigned in the inspector from the child objects
 * hpBar, attribute and playerBg. show and hide switch the HP bar and attribute objects together.
 */
using UnityEngine;

public class BattlePanelPlayer : MonoBehaviour 
{
	public bool hasDead;//是否死亡
	public bool isSelected;//是否被选中
	public int attribute;//弱点属性
	public int colIndex;//列数

	public BattlePlayer myPlayer;//玩家

	public BattlePlayer battlePlayer;
	public GameObject hpGameObject;
	public GameObject elementObject;
	public GameObject playerBg;

    private void Awake()
    {
        if (hpGameObject == null)
        {
            hpGameObject = this.transform.Find("hpBar").gameObject;
        }

        if (elementObject == null)
        {
            elementObject = this.transform.Find("attribute").gameObject;
        }

        if (playerBg == null)
        {
            playerBg = this.transform.FindChild("playerBg").gameObject;
        }

        
    }

    void Start()
    {

    }

	public void show()
	{
		// playerBg is not touched by show or hide.
		hpGameObject.SetActive(true);
		elementObject.SetActive(true);
	}

	public void hide()
	{
		hpGameObject.SetActive(false);
		elementObject.SetActive(false);
	}

}
