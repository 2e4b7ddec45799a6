/*
 * Fills a battle-unit detail popup and takes over a display copy of the unit, which is reparented
 * under the popup. Player units go through SetPlyerCharacter and enemies through SetMonsterInfo;
 * both set the HP bar, stats, element and name. Both also create new effect-icon objects, and the
 * player path creates rarity-star objects, each time they run, so one call per popup is expected.
 * CloseDetailView destroys both the copy and the popup. It is reached from the tab-free back check
 * set up in Start and from OnApplicationPause. StatusBtnClicked and SkillBtnClicked switch between
 * the status and skill panels.
 */
using Game.Scene.Common;
using UnityEngine;
using System;
using Model = Game.Api.Model;
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Tutorial;
using Game.Scenario;

public class BattleUnitDetail : MonoBehaviour
{
    public GameObject statusBtn;
    public GameObject skillBtn;
    public GameObject statusPanel;
    public GameObject unitLv;
    public GameObject unitHp;
    public UISprite hpPro;
    public GameObject unitInt;
    public GameObject unitStr;
    public GameObject unitCost;
    public GameObject unitVit;
    public GameObject unitMen;
    public GameObject skillPanel;
    public GameObject leaderSkill;
    public UILabel leaderSkillName;
    public UILabel leaderSkillDescript;
    public UILabel leaderSkillNull;
    public UISprite styleIcon;
    public UILabel nameLabel;
    public UILabel weaponCategoryName;
    public UISprite weaponCategory;
    public UISprite weaponCategoryCircle;
    public UILabel familarityLabel;
    public UISprite characterTypeIcon;
    public GameObject nonMonstarObj;
    /// <summary>
    /// The unit copy handed to SetPlyerCharacter or SetMonsterInfo; CloseDetailView destroys it
    /// together with the popup.
    /// </summary>
    private GameObject spineGo;
    void Start()
    {
        // AddMissingComponent reuses an existing back-check component if there is one; its
        // callback closes this view.
        AndroidPopupBackCheck androidPopupBackCheck = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject);
        androidPopupBackCheck.EventTriggerDleCallback = CloseDetailView;
    }
    public void SetPlyerCharacter(GameObject character, BattlePlayer battlePlayer)
    {
        spineGo = character;

        // The resource names are read from the battle unit's own SpineAsset and applied to the
        // display copy, together with the atlas the copy already carries.
        BattleWeaponAvatarSetter setter = new BattleWeaponAvatarSetter ();
        SpineResourceName spineResourceName = new SpineResourceName ();
        spineResourceName.avatarResourceName =	battlePlayer.gameObject.GetComponent<SpineAsset> ().avatarResourceName;
        spineResourceName.motionResourceName = 	battlePlayer.gameObject.GetComponent<SpineAsset> ().motionResourceName;
        spineResourceName.weaponAvatarResourceName = battlePlayer.gameObject.GetComponent<SpineAsset> ().weaponAvatarResourceName;
        spineResourceName.attackDistanceType = 	battlePlayer.gameObject.GetComponent<SpineAsset> ().attackDistanceType;
        setter.SetWeaponAvatar (character, character.GetComponent<SpineAsset> ().atlasAsset, spineResourceName);

        // The copy goes on layer 12, the same layer given to the effect icons created further
        // down.
        character.layer = 12;
        // The copy is placed under the popup at local (0, 80, 0) and doubled in size.
        character.transform.parent = this.transform;
        character.transform.localPosition = new Vector3(0,80,0);
        character.transform.localScale = new Vector3(2f,2f,2f);
        character.GetComponent<BoxCollider> ().enabled = false;
        // HP percent is rounded half away from zero. With 125 of 1000 HP the ratio 12.5 becomes
        // 13, and the bar width becomes 85 * 13 / 100 = 11 under integer division, out of a full
        // width of 85.
        int percent = (int)Math.Round(battlePlayer.battlePropertyObject.currentOfHp * 100.0f / battlePlayer.battlePropertyObject.totalOfHp, MidpointRounding.AwayFromZero);
        int widht = 85 * percent / 100;
        hpPro.SetDimensions (widht, 17);
        hpPro.color = GetProColor (percent);
        // The number shown comes from GetHp(), while the bar above uses currentOfHp and totalOfHp.
        unitHp.transform.FindChild ("value").GetComponent<UILabel> ().text = string.Format ("{0}", TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.GetHp ()));
        // Shows the level as "current/max", for example "35/80".
        unitLv.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("{0}/{1}",battlePlayer.battlePropertyObject._lv.ToString(),battlePlayer.battlePropertyObject.characterMaxLevel);
        unitCost.transform.FindChild("value").GetComponent<UILabel>().text = battlePlayer.battlePropertyObject.characterCost.ToString();
        unitStr.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.GetSTR());
        unitVit.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.GetVIT());
        unitInt.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.GetINT());
        unitMen.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.GetMEN());
        // Without a sword skill the name and power labels keep whatever the prefab already holds.
        if(battlePlayer.battlePropertyObject.battleSwordSkill != null)
        {
            skillPanel.transform.FindChild("swordSkill/name").GetComponent<UILabel>().text = battlePlayer.battlePropertyObject.battleSwordSkill.name;
            skillPanel.transform.FindChild("swordSkill/power").GetComponent<UILabel>().text = battlePlayer.battlePropertyObject.battleSwordSkill.power.ToString();
        }
        
        Game.Api.Model.Awake.MLeaderSkill leaderSkillModel = Game.GlobalData.MasterData.GetMLeaderSkill(battlePlayer.battlePropertyObject.leaderSkillID);
        // With no leader skill, both text labels are hidden and a white "---" placeholder is shown
        // in their place.
        if(leaderSkillModel == null)
        {
            leaderSkillName.gameObject.SetActive(false);
            leaderSkillDescript.gameObject.SetActive(false);
            leaderSkillNull.gameObject.SetActive(true);
            leaderSkillNull.text = "---";
            leaderSkillNull.color = Color.white;
        }else
        {
            leaderSkillName.gameObject.SetActive(true);
            leaderSkillName.text = leaderSkillModel.name;
            leaderSkillDescript.gameObject.SetActive(true);
            leaderSkillDescript.text = leaderSkillModel.description;
            
            leaderSkillNull.gameObject.SetActive(false);
        }
        // There are three fixed slots, skill0 to skill2. Slots beyond the list length, or every
        // slot when the list is null, show "---", and their type sprite is left as it was.
        for(int i = 0;i < 3;i++)
        {
            Transform skill = skillPanel.transform.FindChild("unitSkill/skill"+i);
            if(battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null && i < battlePlayer.battlePropertyObject.playerBattleUnitSkillList.Count)
            {
                BattleUnitSkill battleUnitSkill = battlePlayer.battlePropertyObject.playerBattleUnitSkillList[i];
                skill.FindChild("name").GetComponent<UILabel>().text = battleUnitSkill.name;
                skill.FindChild("description").GetComponent<UILabel>().text = battleUnitSkill.description;
                skill.FindChild("type").GetComponent<UISprite>().spriteName = battleUnitSkill.image_resource_name;
            }else
            {
                skill.FindChild("name").GetComponent<UILabel>().text = "---";
                skill.FindChild("description").GetComponent<UILabel>().text = "---";
            }
            
        }
        // Each status icon is a new sprite under the status panel, laid out 8 per row. For i = 9,
        // x = -15 + 40 * 1 = 25 and y = 83 - 30 * 1 = 53.
        if (battlePlayer.iconNameList != null) 
        {
            for(int i = 0;i < battlePlayer.iconNameList.Count;i++)
            {
                string iconName = battlePlayer.iconNameList[i];
                GameObject iconSprite = new GameObject();
                iconSprite.name = "effectIcon";
                UISprite uiSprite = iconSprite.AddComponent<UISprite> ();
                uiSprite.atlas = Resources.Load ("images/battleImage", typeof(UIAtlas)) as UIAtlas;
                uiSprite.spriteName = iconName;
                uiSprite.MakePixelPerfect();
                uiSprite.depth = 6;
                iconSprite.layer = 12;
                iconSprite.transform.parent = statusPanel.transform;
                iconSprite.transform.localScale = new Vector3(1.2f,1.2f,0); 
                iconSprite.transform.localPosition = new Vector3(-15 + 40*(i%8),83 - 30*(i/8),0);
            }
        }
        styleIcon.spriteName = string.Format("icon_element_{0}", battlePlayer.battlePropertyObject.elementalID);
        nameLabel.text = battlePlayer.battlePropertyObject.head_name + battlePlayer.battlePropertyObject.name;
        weaponCategoryName.text = (Game.GlobalData.MasterData.weaponCategoryHb [battlePlayer.battlePropertyObject.weaponCategoryID] as Game.MasterEntities.MWeaponCategory).name;
        // IDs up to 9 get a leading zero: ID 7 gives "skill_compose_07" and ID 12 gives
        // "skill_compose_12".
        if (battlePlayer.battlePropertyObject.weaponCategoryID >9) {
            weaponCategory.spriteName = string.Format ("skill_compose_{0}", battlePlayer.battlePropertyObject.weaponCategoryID);
        } else {
            weaponCategory.spriteName = string.Format ("skill_compose_0{0}", battlePlayer.battlePropertyObject.weaponCategoryID);
        }
        familarityLabel.text = battlePlayer.battlePropertyObject.weapon_category_lv.ToString();
        // At the maximum sword-skill level for the awakening count the circle is full and red.
        // Below it the circle is yellow and filled by the ratio, so level 3 of 10 gives 0.3; the
        // float casts keep that from dividing to 0.
        if (battlePlayer.battlePropertyObject.weapon_category_lv == Game.GlobalData.MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel (battlePlayer.battlePropertyObject.awakedNum)) {
            familarityLabel.color = new Color (235f / 255, 44f / 255, 102f / 255);
            weaponCategoryCircle.fillAmount = 1f;
            weaponCategoryCircle.spriteName = "05_Unit_skillCircle_red";
        } else {
            familarityLabel.color = new Color (1, 201f / 255, 0);
            weaponCategoryCircle.fillAmount = (float)battlePlayer.battlePropertyObject.weapon_category_lv / (float)Game.GlobalData.MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel (battlePlayer.battlePropertyObject.awakedNum); 
            weaponCategoryCircle.spriteName = "05_Unit_skillCircle_Yellow";
        }
        // One star per rarity step up to the global maximum. For example, with base_rarity 3,
        // rarityNum 5 and a maximum of 6, stars 0–2 are normal, 3–4 are awakened and 5 is empty.
        // Each star sits 30 units right of the previous one, starting at x -157.
        int maxRarityNum = Game.GlobalData.MasterData.mCharacterAwakeCommon.max_rarity_num;
        UIAtlas uiAtlas = Resources.Load("images/battleImage",typeof(UIAtlas)) as UIAtlas;

        Transform infoPanelTransform = base.gameObject.transform.FindChild("infoPanel");

        for (var i = 0; i < maxRarityNum; i++){

            GameObject rarityObj = new GameObject();
            UISprite rarity = rarityObj.AddComponent<UISprite>();
            rarityObj.name = "Rarity";
            rarity.atlas = uiAtlas;
            if (i < battlePlayer.battlePropertyObject.base_rarity){
                rarity.spriteName = "Rarity";
            }else if(i < battlePlayer.battlePropertyObject.rarityNum && i >= battlePlayer.battlePropertyObject.base_rarity){
                rarity.spriteName = "star_awake";
            }else{
                rarity.spriteName = "Rarity_empty";
            }

            rarityObj.transform.parent = infoPanelTransform;
            rarityObj.transform.localPosition = new Vector3(-157 + 30 * i, -23, 0);
            rarity.depth = 8;

            // MakePixelPerfect sizes the sprite from its atlas entry, and the scale is then set
            // back to 1 after parenting.
            rarity.MakePixelPerfect();
            rarityObj.transform.localScale = new Vector3(1, 1, 1);
        }

        // コンボアイコン設定
        if(battlePlayer.battlePropertyObject.character_type_id == -1)
        {
            characterTypeIcon.spriteName = string.Empty;
        }
        else
        {
            characterTypeIcon.spriteName = string.Format("charaType_0" + battlePlayer.battlePropertyObject.character_type_id);
        }
    }
    /// <summary>
    /// At or below 20 percent the bar is red, from 21 to 50 it is yellow, and above 50 it is green,
    /// so 50 stays yellow and 51 turns green.
    /// </summary>
    private Color GetProColor(int percent)
    {
        if (percent <= 20) {
            return Color.red;
        }else if (percent <= 50) {
            return Color.yellow;
        }
        return Color.green; 
    }
    public void SetMonsterInfo(GameObject monster,BattlePlayer battleEnemy)
    {
        spineGo = monster;
        monster.layer = 12;
        monster.transform.parent = this.transform;
        monster.transform.localPosition = new Vector3(0,80,0);
        // Motion names containing "m_" keep their facing at scale 1.4 and are reset to their ready
        // animation. Any other name is mirrored on x with a scale of -1.4.
        if (battleEnemy.GetComponent<SpineAsset>().motionResourceName.Contains("m_")) {
            monster.transform.localScale = new Vector3(1.4f,1.4f,1.4f);
            monster.GetComponent<BattlePlayer>().Init();
            monster.GetComponent<BattlePlayer>().SetReadyAnimation(false);
        }else{
            monster.transform.localScale = new Vector3(-1.4f,1.4f,1.4f);
            BattleWeaponAvatarSetter avatarSetter = new BattleWeaponAvatarSetter ();
            SpineAsset spineAsset = monster.GetComponent<SpineAsset> ();
            SpineResourceName spineResourceName = new SpineResourceName ();
            spineResourceName.avatarResourceName = spineAsset.avatarResourceName;
            spineResourceName.motionResourceName = spineAsset.motionResourceName;
            spineResourceName.weaponAvatarResourceName = spineAsset.weaponAvatarResourceName;
            spineResourceName.attackDistanceType = spineAsset.attackDistanceType;
        }
        monster.GetComponent<BoxCollider> ().enabled = false;
        // Enemies have no skill tab, cost, level or leader skill, so those parts are hidden rather
        // than filled.
        skillBtn.SetActive(false);
        unitCost.SetActive(false);
        unitLv.SetActive(false);
        leaderSkill.SetActive(false);
        int percent = (int)Math.Round(battleEnemy.battlePropertyObject.currentOfHp * 100.0f / battleEnemy.battlePropertyObject.totalOfHp, MidpointRounding.AwayFromZero);
        int widht = 85 * percent / 100;
        hpPro.SetDimensions (widht, 17);
        hpPro.color = GetProColor (percent);
        // Unlike the player path, the enemy's HP label and stats come straight from currentOfHp
        // and the raw _str, _vit, _int and _men fields.
        unitHp.transform.FindChild ("value").GetComponent<UILabel> ().text = string.Format ("{0}", TextFormatter.CommaSeperatedNumberFromInt(battleEnemy.battlePropertyObject.currentOfHp));
        unitStr.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battleEnemy.battlePropertyObject._str);
        unitVit.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battleEnemy.battlePropertyObject._vit);
        unitInt.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battleEnemy.battlePropertyObject._int);
        unitMen.transform.FindChild("value").GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt (battleEnemy.battlePropertyObject._men);
        if (battleEnemy.iconNameList != null) 
        {
            for(int i = 0;i < battleEnemy.iconNameList.Count;i++)
            {
                string iconName = battleEnemy.iconNameList[i];
                GameObject iconSprite = new GameObject();
                iconSprite.name = "effectIcon";
                UISprite uiSprite = iconSprite.AddComponent<UISprite> ();
                uiSprite.atlas = Resources.Load ("images/battleImage", typeof(UIAtlas)) as UIAtlas;
                uiSprite.spriteName = iconName;
                uiSprite.MakePixelPerfect();
                uiSprite.depth = 6;
                iconSprite.layer = 12;
                iconSprite.transform.parent = statusPanel.transform;
                iconSprite.transform.localScale = new Vector3(1.2f,1.2f,0); 
                iconSprite.transform.localPosition = new Vector3(-15 + 40*(i%8),83 - 30*(i/8),0);
            }
        }
        styleIcon.spriteName = string.Format("icon_element_{0}", battleEnemy.battlePropertyObject.elementalID);
        nameLabel.text = battleEnemy.battlePropertyObject.name;
        nonMonstarObj.SetActive(false);
    }

    /// <summary>
    /// Clears the debug manager's detail flag and plays the close sound, then destroys the unit
    /// copy if it is set, and finally the popup.
    /// </summary>
    public void CloseDetailView()
    {
        
        BattleDebugManager.GetInstance().isDetailShow = false;
        CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator ();
        criAtomSourceCreator.CreateSE ("SE_010003");
        if (spineGo != null) {
            Destroy (spineGo);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The two tabs are exclusive: opening one panel hides the other and swaps the button styles.
    /// </summary>
    public void StatusBtnClicked()
    {
        statusPanel.SetActive(true);
        ButtonSelected(statusBtn);
        skillPanel.SetActive(false);
        ButtonUnSelected(skillBtn);
    }
    public void SkillBtnClicked()
    {
        skillPanel.SetActive(true);
        ButtonSelected(skillBtn);
        statusPanel.SetActive(false);
        ButtonUnSelected(statusBtn);
    }

    private void ButtonSelected(GameObject button)
    {
        button.GetComponent<UISprite>().spriteName = "detailBtnBg_active";
        // The active title color is (1, 0.8, 0).
        Color color = new Color(255f/255,204f/255,0f);
        button.transform.FindChild("title").GetComponent<UILabel>().color = color;
    }
    private void ButtonUnSelected(GameObject button)
    {
        button.GetComponent<UISprite>().spriteName = "detailBtnBg";
        button.transform.FindChild("title").GetComponent<UILabel>().color = Color.white;
    }

    /// <summary>
    /// Unity calls this both on pause and on resume, and pauseStatus is not read, so either event
    /// can close the view. Closing happens only outside the tutorial and scenarios, after the
    /// battle UI has finished initialising, with no battleQuestMenu object present, before a loss,
    /// and while no other popup or communication animation is showing.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (!TutorialController.getInstance().isTutorialPlayer() && !ScenarioController.GetInstance().isInScenario && BattleDataManager.GetInstance() != null && BattleDataManager.GetInstance().isBattleUIInitFinish && GameObject.Find("battleQuestMenu") == null && !BattleState.battleIsLosed)
        {
            if (SceneController.GetInstance().havePopup == true || SceneController.GetInstance().haveCommunicationAnimation == true)
            {
                return;
            }
            CloseDetailView();
        }
    }
}
