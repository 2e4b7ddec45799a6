/*
 * Shows a character's stats before and after a quest, then plays a chained reveal: the background
 * fades in, the portrait slides to the origin, the level-up letters start jumping and the stat
 * panel slides into place. Each step starts the next one from its tween's completion handler. Once
 * the shared skip flag is set, each step instead snaps to its end and calls the next one directly.
 * setData drives the level-up path and updateWeapon drives the weapon-unlock path. The close
 * button first tries to move on, through the cost-up message or the callback, and on its first
 * press it also skips the chain.
 */
using UnityEngine;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;
using Holoville.HOTween;
using Game.Scene.Common;
using GlobalData = Game.GlobalData;


public class QuestResultUnitGrowthPopUp : MonoBehaviour
{
    public UILabel levelText;
    public UILabel hpText;
    public UILabel strText;
    public UILabel intText;
    public UILabel vitText;
    public UILabel menText;
    public UILabel levelAdd;
    public UILabel hpAdd;
    public UILabel strAdd;
    public UILabel intAdd;
    public UILabel vitAdd;
    public UILabel menAdd;
    public UI2DSprite roleImage;
    public UILabel nameLabel;
    public UISlider expBar;
    public UILabel leftExpLable;
    public UILabel leveUp;
    public GameObject headGo;
    public GameObject lightImage;
    public GameObject lvContent;
    public GameObject leveupModel;
    public UISprite underBg;               //添加背景的渐变效果
    public GameObject levelUpPanel;     //"LEVEL UP!"的UI动画
    public UISprite bground;
    public GameObject messagePopup;
    /// <summary>
    /// Invoked with (true, this game object) to hand control back, from closeBtnOnClick once
    /// animations are over or from CostUpClosePopup.
    /// </summary>
    public BELGeneralAPILogic.FunctionDel callBack;
    public string heroName;
    int characterKindId;

    CommonWordAnimation wordAnimation;

    CommonWordAnimation unlockAnimation;

    /// <summary>
    /// Cleared when LevelUpText starts and set when the stat panel finishes sliding;
    /// closeBtnOnClick fires the callback only while it is true.
    /// </summary>
    bool animationOver;

    GameObject mainBackground;
    /// <summary>
    /// Counts finished jumps in the current pass of the level-up letters and returns to 0 after the
    /// last child has jumped.
    /// </summary>
    int levelUpTextIndex;

    //成长弹出窗口
    public bool canNext = true;
    public UILabel wopeanName;
    public UISprite wopeanIcon;
    public UILabel unlock;
    public bool isLeveUp;
    public int upListSize;
    public int roleUpCount;

    public UISprite unlockBg;
    public bool isCostUp;
    /// <summary>
    /// Set by the first close press; nothing here clears it, so from then on every step of the
    /// chain snaps instead of tweening.
    /// </summary>
    bool skip;
    /// <summary>
    /// Cleared by init and set by LevelUpText, so SkipToEndForRoleUp does not run LevelUpText a
    /// second time.
    /// </summary>
    bool levelUpTextRan;
    BattlePauseManager battlePauseManager;

    public void closeBtnOnClick()
    {
        if(canNext == true)
        {
            if(isCostUp == true)
            {
                CostUpPopUp(isCostUp);
            }
            else if(callBack != null)
            {
                if(animationOver == true)
                {
                    callBack(true, this.gameObject);
                }
            }
        }

        // This part runs on every press, after the checks above, so a single press can both fire
        // the callback and start the skip.
        if (isRunWeapon == false)
        {
            if (skip == false)
            {
                skip = true;
                SkipToEndForRoleUp();
            }
        }
        else
        {
            if (skip == false)
            {
                skip = true;
                SkipToEndForUnlock();
            }
        }
    }

    private void SkipToEndForRoleUp()
    {
        // Completing the running tweens lets their completion handlers run, and with skip already
        // true those handlers carry on with the rest of the chain without new tweens.
        HOTween.Complete();
        Vector3 headPosition = headGo.transform.localPosition;
        // If the portrait has not reached x 0, it is snapped there and the chain resumes after the
        // slide; otherwise an unfinished fade is forced to full alpha and the chain resumes at the
        // slide.
        if (headPosition.x != 0)
        {
            headGo.transform.localPosition = Vector3.zero;
            headActionComplete(null);
        }
        else if (underBg.alpha != 1)
        {
            underBg.alpha = 1;
            headAction();
        }
        // LevelUpText may already have run from a completed tween's handler; it runs here only if
        // the chain had not reached it yet.
        if (levelUpTextRan == false)
        {
            LevelUpText();
        }
    }

    private void SkipToEndForUnlock()
    {
        HOTween.Complete();
        if (underBg.alpha != 1)
        {
            underBg.alpha = 1;
            headAction();
        }
    }



    // Use this for initialization
    void Start()
    {
        SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.HeroCharacterBg, false);
    }

    void underBgFadeOutAction()
    {
        if (skip == false)
        {
            // Fades from the alpha of 0 set by init up to 1 over 2 seconds, then moves on to the
            // portrait slide.
            HOTween.To(underBg, 2f, new TweenParms().Prop("alpha", 1).OnComplete(this.fadeOutComplete));
        }
        else
        {
            underBg.alpha = 1;
            headAction();
        }
    }

    private void fadeOutComplete(TweenEvent e)
    {
        if (e != null)
            e.tween.Kill();
        headAction();
    }

    void headAction()
    {
        if (skip == false)
        {
            HOTween.To(headGo.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).OnComplete(this.headActionComplete));
        }
        else
        {
            headGo.transform.localPosition = Vector3.zero;
            headActionComplete(null);
        }
    }

    private void headActionComplete(TweenEvent e)
    {
        if (e != null)
            e.tween.Kill();
        LevelUpText();
    }

    [SerializeField]
    float levelUpJumpHight = 20f;
    void LevelUpText()
    {
        levelUpTextRan = true;
        animationOver = false;
        // isLeveUp is true after init (the setData path) and false after updateWeapon. The
        // level-up path puts the panel at x 14, while the unlock path moves it to x -640. If
        // neither case holds, the chain stops here and animationOver stays false.
        if (isLeveUp == true)
        {
            LevelUpTextAnimation();
            unlock.enabled = false;
            unlock.gameObject.SetActive(false);
            lvContentAction(14f);
        }
        else if (BattleEnemyDropManager.unlockedWeaponCategory.Count > 0)
        {
            MyDebug.Log("into not isLevelUp");
            lvContentAction(-640);
        }
    }

    void LevelUpTextAnimation()
    {
        if (levelUpPanel == null)
        {
            return;
        }
        levelUpPanel.SetActive(true);
        float delayTime = 0.2f;
        // Children are handled from last to first. With three children, the last one jumps at 2.0
        // s, the middle one at 2.2 s and the first at 2.4 s, each rising levelUpJumpHight (20 by
        // default) in 0.2 s.
        for (int i = 0; i < levelUpPanel.transform.childCount; i++)
        {
            GameObject child = levelUpPanel.transform.GetChild(levelUpPanel.transform.childCount - i - 1).gameObject;
            HOTween.To(child.transform, 0.2f,
                new TweenParms().Prop("localPosition", new Vector3(
                child.transform.localPosition.x
                , child.transform.localPosition.y + levelUpJumpHight, 0
                )).Delay(2f + delayTime * i)
                .OnComplete(LevelUpTextBackAnimation, child));
        }


    }

    private void LevelUpTextBackAnimation(TweenEvent e)
    {
        // The child arrives as the first element of the parameter array passed to OnComplete.
        GameObject levelUpChild = ((object[])e.parms)[0] as GameObject;
        levelUpTextIndex++;
        // After every child of this pass has jumped, the drop of the last one restarts
        // LevelUpTextAnimation, so the wave of letters repeats.
        if (levelUpTextIndex == levelUpPanel.transform.childCount)
        {
            levelUpTextIndex = 0;
            HOTween.To(levelUpChild.transform, 0.2f,
                new TweenParms().Prop("localPosition", new Vector3(
                levelUpChild.transform.localPosition.x
                , levelUpChild.transform.localPosition.y - levelUpJumpHight, 0
                ))
                .OnComplete(LevelUpTextAnimation));
        }
        else
        {
            HOTween.To(levelUpChild.transform, 0.2f,
               new TweenParms().Prop("localPosition", new Vector3(
               levelUpChild.transform.localPosition.x
               , levelUpChild.transform.localPosition.y - levelUpJumpHight, 0
               )));
        }
    }


    /// <summary>
    /// The panel always goes to y -480; offset only selects the x position.
    /// </summary>
    void lvContentAction(float offset)
    {
        MyDebug.Log("into lvContentAction: skip = " + skip);
        if (skip == false)
        {
            HOTween.To(lvContent.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(offset, -480, 0)).OnComplete(this.lvContentComplete));
        }
        else
        {
            lvContent.transform.localPosition = new Vector3(offset, -480, 0);
            lvContentComplete(null);
        }
    }

    private void lvContentComplete(TweenEvent e)
    {
        if (e != null)
            e.tween.Kill();
        animationOver = true;
        // isRunWeapon is set only by weaponDataInit, so the unlock view follows only on the
        // updateWeapon path.
        if (isRunWeapon == true)
        {
            MyDebug.Log("into lvContentComplete");
            weaponUpdateAction();
        }

    }


    /// <summary>
    /// Does nothing when no weapon category was unlocked. Otherwise it removes the level-up
    /// visuals, jump-animates the unlock label, slides the panel to x -640 over 2 seconds and sets
    /// canNext when the slide ends.
    /// </summary>
    void weaponUpdateAction()
    {
        if (BattleEnemyDropManager.unlockedWeaponCategory.Count > 0)
        {
            animationOver = true;
            GameObject.Destroy(levelUpPanel);
            leveupModel.SetActive(false);
            unlock.enabled = true;
            unlock.gameObject.SetActive(true);
            if (unlockAnimation == null)
            {
                // The word animation component is added once and reused on later calls.
                unlockAnimation = unlock.gameObject.AddComponent<CommonWordAnimation>();
            }
            unlockAnimation.gapWidth = 42;
            unlockAnimation.setWordString_jump(unlock, false);
            if (skip == false)
            {
                HOTween.To(lvContent.transform, 2f, new TweenParms().Prop("localPosition", new Vector3(-640, -480, 0)).OnComplete(this.weaponUpdateActionComplete));
            }
            else {
                lvContent.transform.localPosition = new Vector3(-640, -480, 0);
                weaponUpdateActionComplete(null);
            }
        }
    }

    private void weaponUpdateActionComplete(TweenEvent e)
    {
        if (e != null)
            e.tween.Kill();
        canNext = true;
    }


    public void setData(BELBattleFinishedLevelUpEntity tempData)
    {
        // init must come first: it drops the background alpha to 0 so the fade starts from
        // transparent, and it clears levelUpTextRan. Null data leaves the popup reset with no
        // animation.
        init();


        if (tempData != null)
        {
            if (tempData.isNpc)
            {
                MyDebug.Log("ChareterId    =====    " + tempData.characterId);
                // The before and after tables are keyed by characterId. An entry of another type
                // comes back null from the cast, and setLabelText then writes nothing.
                BEPlayerCharacterInfo before = BattleEnemyDropManager.beNpcCharactersBefore[tempData.characterId] as BEPlayerCharacterInfo;
                BEPlayerCharacterInfo after = BattleEnemyDropManager.beNpcCharactersAfter[tempData.characterId] as BEPlayerCharacterInfo;
                setLabelText(before, after);
                isCostUp = false;
            }
            else
            {
                setLabelText(BattleEnemyDropManager.beHeroCharacterBefore, BattleEnemyDropManager.beHeroCharacterAfter);
                setCostUp(tempData, BattleEnemyDropManager.beHeroCharacterBefore);
            }
            setExpBar(tempData);
            underBgFadeOutAction();
        }

    }

    /// <summary>
    /// Writes before-values to the base labels and after-values to the *Add labels. These are
    /// absolute values, not differences, and nothing is written unless both are non-null.
    /// </summary>
    void setLabelText(BEPlayerCharacterInfo before, BEPlayerCharacterInfo after)
    {
        if (before != null && after != null)
        {
            nameLabel.text = before.getHeadNameAndShortName();
            levelText.text = before.currentLv + "";
            hpText.text = TextFormatter.CommaSeperatedNumberFromInt(before.GetHp());
            strText.text = TextFormatter.CommaSeperatedNumberFromInt(before.GetSTR());
            intText.text = TextFormatter.CommaSeperatedNumberFromInt(before.GetINT());
            vitText.text = TextFormatter.CommaSeperatedNumberFromInt(before.GetVIT());
            menText.text = TextFormatter.CommaSeperatedNumberFromInt(before.GetMEN());
            levelAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.currentLv);
            hpAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.GetHp());
            strAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.GetSTR());
            intAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.GetINT());
            vitAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.GetVIT());
            menAdd.text = TextFormatter.CommaSeperatedNumberFromInt(after.GetMEN());


            // Adds a new AssetSprite component on each call; its Create coroutine loads the large
            // avatar into roleImage.
            StartCoroutine(gameObject.AddComponent<AssetSprite>().Create(before.avatar_resource_name, AssetResourceType.large.ToString(),
                ResourceType.character, AssetResourceType.large, roleImage));
            roleImage.SetDimensions(867, 822);
            lightImage.SetActive(true);
        }

    }

    void setCostUp(BELBattleFinishedLevelUpEntity tempData, BEPlayerCharacterInfo info)
    {
        // An equal or lower cost leaves isCostUp false, so no cost-up message is shown.
        if (tempData.cost_after > tempData.cost_before)
        {
            isCostUp = true;
            heroName = info.getHeadNameAndShortName();
        }
        else
        {
            isCostUp = false;
        }
    }



    /// <summary>
    /// Switches the popup to the weapon-unlock path and reruns the chain. The unlocked weapon list
    /// must not be empty, because weaponDataInit reads its first entry.
    /// </summary>
    public void updateWeapon()
    {
        isLeveUp = false;
        weaponDataInit();
        levelUpPanel.SetActive(false);
        underBgFadeOutAction();
        lvContent.transform.FindChild("leveupModel").gameObject.SetActive(false);        
    }

    bool isRunWeapon = false;
    public void weaponDataInit()
    {
        isRunWeapon = true;
        unlockBg.alpha = 0.6f;
        PlayerCharacterProficiency weapon = BattleEnemyDropManager.unlockedWeaponCategory[0];
        BEPlayerCharacterInfo mainPlayerInfo = BEPlayerInfoManager.GetPlayerCharacterInfo();
        StartCoroutine(gameObject.AddComponent<AssetSprite>().Create(mainPlayerInfo.avatar_resource_name,
            AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large, roleImage));
        roleImage.SetDimensions(867, 822);
        // Ids below 10 are zero-padded, so 7 becomes skill_compose_07 while 12 stays
        // skill_compose_12.
        if (weapon.m_weapon_category_id < 10)
        {
            wopeanIcon.spriteName = "skill_compose_0" + weapon.m_weapon_category_id;
        }
        else {
            wopeanIcon.spriteName = "skill_compose_" + weapon.m_weapon_category_id;
        }
        

        MWeaponCategory weaponCategory = GlobalData.MasterData.weaponCategoryHb[weapon.m_weapon_category_id]
            as MWeaponCategory;
        wopeanName.text = weaponCategory.name;
        nameLabel.text = BEPlayerInfoManager.GetPlayerCharacterInfo().getHeadNameAndShortName();
    }

    /// <summary>
    /// Resets the per-showing state that setData depends on; skip and isRunWeapon are not touched
    /// here.
    /// </summary>
    private void init()
    {
        underBg.alpha = 0.0f;
        levelUpPanel.SetActive(false);
        isLeveUp = true;
        canNext = true;
        levelUpTextRan = false;
    }

    void OnDestroy()
    {
        GameObject.Destroy(levelText);
        GameObject.Destroy(hpText);
        GameObject.Destroy(strText);
        GameObject.Destroy(intText);
        GameObject.Destroy(roleImage);
        GameObject.Destroy(nameLabel);
        GameObject.Destroy(levelAdd);
        GameObject.Destroy(menText);
        GameObject.Destroy(leftExpLable);
    }

    void setExpBar(BELBattleFinishedLevelUpEntity tempData)
    {
        // With exp_after 300 and to_next_exp_after 1200, the bar shows 0.25 and the label shows
        // 900. A negative remainder is shown as "0".
        float percent = (float)tempData.exp_after / (float)tempData.to_next_exp_after;
        int leftExp = tempData.to_next_exp_after - tempData.exp_after;
        expBar.value = percent;
        if (leftExp >= 0)
        {
            leftExpLable.text = TextFormatter.CommaSeperatedNumberFromInt(leftExp);
        }
        else
        {
            leftExpLable.text = "0";
        }
    }

    /// <summary>
    /// Fills the heroName child label when a name was stored by setCostUp, and dims the background
    /// to 0.85 while the message is visible.
    /// </summary>
    private void CostUpPopUp(bool visible)
    {
        messagePopup.SetActive(visible);
        if (heroName != null)
        {
            messagePopup.transform.FindChild("heroName").gameObject.GetComponent<UILabel>().text = heroName;
        }

        if (visible)
        {
            bground.alpha = 0.85f;
        }
        else
        {
            bground.alpha = 0f;
        }
    }

    /// <summary>
    /// Clearing isCostUp sends the next close press to the callback branch; here the callback fires
    /// directly, without waiting on animationOver.
    /// </summary>
    public void CostUpClosePopup()
    {
        isCostUp = false;
        if (callBack != null)
        {
            callBack(true, this.gameObject);
        }
    }
}
