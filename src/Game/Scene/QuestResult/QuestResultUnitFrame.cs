/*
 * Drives one party slot on the quest result screen. SetPartyCharacter takes the slot's spine
 * object from BattleSpineParty and parents it under unitImage. SetCharacterInfo then fills the
 * level, gained-exp label and exp bar, and picks the background and aura sprites from the element
 * in BattleEnemyDropManager's before-battle data. When the level rose, the bar animation's
 * completion calls IncreaseOver, which shows the new level and animates the rest of the bar.
 * Update pulses the Refresh sprite and the aura height every frame, and clean puts the slot back
 * to its "EMPTY" look.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Game.Scene.Common;
using Game.BusinessEntities;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

namespace Game.Scene.QuestResult
{
public class QuestResultUnitFrame : MonoBehaviour
{
    public delegate void NextCharacterCallBack();

    public GameObject unitImage;

    public UILabel lvLabel;

    public UILabel expLabel;

    public UISlider expBar;

    public UISprite elementIcon;	
    [HideInInspector]
    public BEPlayerCharacterInfo partyCharacter;
    private GameObject spineAnimation;
    private bool isNpcCharacter;
    private BELBattleFinishedLevelUpEntity characterEntity;
    [HideInInspector]
    public NextCharacterCallBack nextCharacterShow;
    public UISprite underBg;
    public UILabel emptyLabel;
    public ParticleSystem PS_star;
    public ParticleSystem PS_line;
    public UILabel friendShipText;

    public GameObject lvUp;

    public GameObject friendShip;

    public GameObject Refresh;
    public UISprite memberAura;
    public GameObject memberInfoGo;
    private float floatAlpha = 0;
    void Start()
    {
        // Start hides elementIcon, and nothing in this class turns it back on.
        elementIcon.enabled = false;
    }

    void Update ()
    {
        // The alpha follows |sin(floatAlpha)|, so it swings between 0 and 1.
        Refresh.GetComponent<UISprite> ().alpha = Mathf.Abs (Mathf.Sin (floatAlpha));
        // The aura height is (0.5 + |sin| / 2) * 76, so it ranges from 38 (|sin| = 0) to 76 (|sin|
        // = 1). floatAlpha grows by 0.01 per frame, so the pulse speed depends on the frame rate.
        int i = (int) ((0.5f + Mathf.Abs (Mathf.Sin (floatAlpha)) / 2) * 76);
        memberAura.SetDimensions (134, i);
        floatAlpha += 0.01f;
    }

    /// <summary>
    /// Takes the slot's spine object, turns off its BoxCollider if it has one, and resets its local
    /// transform so it sits at unitImage's origin at unit scale. It then moves the object to layer
    /// 11 and starts floatAlpha at a random point in [0, 1], so the slots do not pulse in step.
    /// </summary>
    IEnumerator CreateWormSpineWorm(int partyPosition)
    {
        spineAnimation = BattleSpineParty.Get(partyPosition);

        if(spineAnimation.GetComponent<BoxCollider>() != null)
        {
            spineAnimation.GetComponent<BoxCollider>().enabled = false;
        }
		spineAnimation.transform.parent = this.unitImage.transform;
		spineAnimation.transform.localScale = Vector3.one;
        spineAnimation.transform.localPosition = Vector3.zero;

        spineAnimation.layer = 11;
        floatAlpha = UnityEngine.Random.Range (0f, 1f);
        yield return 1;
    }
	
	/// <summary>
	/// When a spine object from an earlier call is still held, it is destroyed before a new one is
	/// fetched, so a slot keeps at most one.
	/// </summary>
	public IEnumerator SetPartyCharacter(int partyPosition, BEPlayerCharacterInfo character)
    {
        this.partyCharacter = character;
        if(spineAnimation == null)
        {
            yield return StartCoroutine(CreateWormSpineWorm(partyPosition));
        }
        else
        {
            GameObject.Destroy(spineAnimation);
            yield return StartCoroutine(CreateWormSpineWorm(partyPosition));
        }
    }

    /// <summary>
    /// A null entity only stores the values, leaving the slot as clean() left it.
    /// </summary>
    public void SetCharacterInfo(BELBattleFinishedLevelUpEntity character, bool isNpc)
    {
        characterEntity = character;
        this.isNpcCharacter = isNpc;
        if (characterEntity != null)
        {
            emptyLabel.text = string.Empty;
            PS_line.Play ();
            PS_star.Play ();
            friendShip.SetActive (true);
            memberInfoGo.SetActive (true);
            this.expLabel.text = string.Format ("[+{0}]", characterEntity.TotalGainedExp ());
            // The bar starts at the pre-battle fraction; for example, 30 of 120 exp gives 0.25.
            this.expBar.value = (float)characterEntity.exp_before / (float)characterEntity.to_next_exp_before;
            // Three cases follow. In the first, the level rose. In the second, the unit is treated
            // as max level: the level and to-next value are unchanged and both exp values are 0.
            // The third covers an ordinary gain within the same level.
            if(characterEntity.lv_after > characterEntity.lv_before)
			{			 
				this.lvLabel.text = string.Format("Lv.{0}", characterEntity.lv_before);
				// The bar animates to full and, when done, hands over to IncreaseOver for the
				// level change.
				AnimationContraller.createAnimation(this.gameObject, this.expBar, 1f, 1f, this.IncreaseOver);

			}else if(characterEntity.lv_after == characterEntity.lv_before && characterEntity.to_next_exp_after == characterEntity.to_next_exp_before && characterEntity.exp_after == 0&& characterEntity.exp_before == 0)
			{                
				this.lvLabel.text = string.Format("Lv.{0}","MAX");
                this.lvLabel.color = new Color (0.7215f, 0.1529f, 0.5019f);
				AnimationContraller.createAnimation(this.gameObject, this.expBar, 1f, 2f, null);
			}
			else
			{                
				this.lvLabel.text = string.Format("Lv.{0}", characterEntity.lv_before);
                AnimationContraller.createAnimation(this.gameObject, this.expBar, (float)characterEntity.exp_after / (float)characterEntity.to_next_exp_after, 2f, null);
			}
			if(isNpc)
			{
                BELBattleFinishedLevelUpNpcCharacter tempCharacter = character as BELBattleFinishedLevelUpNpcCharacter;
                // The NPC's element comes from beNpcCharactersBefore, keyed by npc_character_id.
                // The entity must really be the NPC subtype whenever isNpc is true.
                BEPlayerCharacterInfo beNpcCharacter = BattleEnemyDropManager.beNpcCharactersBefore[tempCharacter.npc_character_id] as BEPlayerCharacterInfo;
                underBg.spriteName = "05_Unit_DeckEdit_foundation_" + beNpcCharacter.elemental.ID;
                memberAura.spriteName = "05_Unit_DeckEdit_aura_" + beNpcCharacter.elemental.ID;
                friendShipText.text = tempCharacter.like_point + "";
                // Only a positive like_point gets the jump-and-color animation. A new
                // CommonWordAnimation component is added on every such call.
                if(tempCharacter.like_point > 0)
                {
                    CommonWordAnimation comanion = this.gameObject.AddComponent<CommonWordAnimation>();
                    comanion.setWordLabel_Jump_Color(friendShipText, Color.white, 2, 0.4f);
                }

			}else
            {
                underBg.spriteName = "05_Unit_DeckEdit_foundation_" + BattleEnemyDropManager.beHeroCharacterBefore.elemental.ID;
                memberAura.spriteName = "05_Unit_DeckEdit_aura_" + BattleEnemyDropManager.beHeroCharacterBefore.elemental.ID;
           }
		}
	}
    
    public void hideFriendShip()
	{
        friendShip.SetActive (false);
	}
	
	/// <summary>
	/// Completion callback of the level-up bar animation. At max level the bar is pinned full.
	/// Otherwise the bar restarts at 0 and animates to exp_after / to_next_exp_after; for example,
	/// 50 of 200 ends at 0.25.
	/// </summary>
	private void IncreaseOver(bool success, object obj)
    {
        lvUp.SetActive(true);

		if (characterEntity.lv_after == characterEntity.max_level)
        {
			lvLabel.text = "Lv.MAX";
            this.lvLabel.color = new Color (0.7215f, 0.1529f, 0.5019f);
            this.expBar.value = 1;

		}
		else
		{
			lvLabel.text = string.Format("Lv.{0}", characterEntity.lv_after);
            CommonWordAnimation comanion = this.gameObject.AddComponent<CommonWordAnimation>();
            comanion.setWordLabel_Jump_Color(lvLabel, Color.white, 2, 0.4f);
			this.expBar.value = 0;
			AnimationContraller.createAnimation(this.gameObject, this.expBar, (float)characterEntity.exp_after / characterEntity.to_next_exp_after, 2f, null);
		}
	}

    public void removePanel()
    {
        // The aura object's UIPanel, if it has one, is destroyed. QuestResultUnitGrowth calls this
        // for every slot before moving on to QuestResultMain.
        UIPanel tempPanel = memberAura.gameObject.GetComponent <UIPanel> ();
        if(tempPanel != null)
        {
            GameObject.Destroy(tempPanel);
        }
    }

    /// <summary>
    /// Puts the slot back to its empty look: hides the member info, stops both particle systems,
    /// hides the friendship and level-up marks, and uses the _4 foundation and aura sprites.
    /// </summary>
    public void clean()
    {
        memberInfoGo.SetActive (false);
        emptyLabel.text = "EMPTY";
        expBar.value = 0;
        underBg.spriteName = "05_Unit_DeckEdit_foundation_4";
        memberAura.spriteName = "05_Unit_DeckEdit_aura_4";
        PS_line.Stop ();
        PS_star.Stop ();
        friendShip.SetActive (false);
        lvUp.SetActive (false);
        friendShipText.text = "0";
    }
	
}
}
