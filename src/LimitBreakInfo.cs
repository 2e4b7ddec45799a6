/*
 * Fills a unit stat panel from a BEPlayerCharacterInfo, either for a known unit through Init or as
 * a masked placeholder through InitUnkonwn. The isBreakUnit flag, set by both entry points,
 * decides whether stored player stats override the computed ones, whether the level label is
 * coloured, and whether clicking the card opens a detail screen. A card click instantiates the
 * UnitDetail prefab and pushes it through SceneController. OnEnable reruns Init for a stored unit
 * when isBreakUnit is false.
 */
using UnityEngine;
using Game.Scene;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Scene.Unit;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Language;

public class LimitBreakInfo : MonoBehaviour {
    public UILabel label_int;
    public UILabel label_men;
    public UILabel label_vit;
    public UILabel label_str;
    public UILabel label_hp;
    public UILabel label_lv;
    public UILabel label_cost;
    public ListItem card;

    public UILabel label_progress;
    public UISprite sprite_progress;
    public UISprite weapon;

    public GameObject weaponBox;
    public GameObject afterHead;

    /// <summary>
    /// Unit from the last Init or InitUnkonwn call; the click callback and OnEnable both read it.
    /// </summary>
    BEPlayerCharacterInfo character;
    bool isBreakUnit = false;

	public void Init(BEPlayerCharacterInfo c, bool isbreak = false)
    {
        isBreakUnit = isbreak;
        character = c;

        // Shows the card, routes its clicks to OnBaseItemClickCallback and gives it the unit as a
        // character sorted by level.
        this.card.gameObject.SetActive(true);
        this.card.isSelected = false;
        this.card.allowClick = true;
        this.card.itemClickFunc = OnBaseItemClickCallback;
        this.card.SetItemData(character, ItemType.Character, SortType.Level);

        this.label_int.text = character.GetINT().ToString();
        this.label_men.text = character.GetMEN().ToString();
        this.label_vit.text = character.GetVIT().ToString();
        this.label_str.text = character.GetSTR().ToString();
        this.label_hp.text = character.GetHp().ToString();

        // For a non-break view, the four base stats are replaced with the values in the sign-in
        // data keyed by unit id, while HP keeps its computed value. The "as" cast yields null when
        // the entry is not a PlayerNpcCharacter, which keeps the computed values.
        if (!isbreak)
        {
            PlayerNpcCharacter playerNpcCharacter = PlayerData.playerSignInResponseData.player_npc_character_hb[character.id] as PlayerNpcCharacter;
            if (playerNpcCharacter != null)
            {
                label_int.text = playerNpcCharacter._int + "";
                label_men.text = playerNpcCharacter._men + "";
                label_vit.text = playerNpcCharacter._vit + "";
                label_str.text = playerNpcCharacter._str + "";
            }
        }

        //unit level
        if ((!isbreak && character.currentLv < character.maxLv))
        {
            this.label_lv.color = Color.white;
            this.label_lv.text = "[e60012]" + character.currentLv + "[eac100]/" + character.maxLv;
        }
        else
        {
            this.label_lv.text = character.currentLv + "/" + character.maxLv;
        }

        //unit cost
        this.label_cost.text = character.cost + ""; ;
        // A cost of 999 hides the weapon box and skips the progress and icon setup entirely.
        if (character.cost == 999)
        {
            weaponBox.SetActive(false);
        }
        else
        {
            // The bar fills by weapon category level over the cap for this awakening count. The
            // float cast avoids integer division, so 3 of 10 gives 0.3 rather than 0.
            var maxLv = MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel(character.awaked_num);
            label_progress.text = character.weaponCategoryLevel + "/" + maxLv;
            sprite_progress.fillAmount = (float)character.weaponCategoryLevel / maxLv;

            // Ids below 10 are zero-padded: 7 gives "skill_compose_07", and 12 gives
            // "skill_compose_12".
            if (character.weaponCategoryId > 9)
            {
                weapon.spriteName = string.Format("skill_compose_{0}", character.weaponCategoryId);
            }
            else
            {
                weapon.spriteName = string.Format("skill_compose_0{0}", character.weaponCategoryId);
            }
        }

	}

    /// <summary>
    /// Placeholder view: hides the card, shows afterHead and masks every stat. A null c also masks
    /// cost and maximum level. baseChara must not be null, because the weapon section reads it
    /// directly.
    /// </summary>
    public void InitUnkonwn(BEPlayerCharacterInfo c, BEPlayerCharacterInfo baseChara, bool isbreak = false)
    {
        isBreakUnit = isbreak;
        //unknown unit
        character = c;

        afterHead.SetActive(true);
        this.card.gameObject.SetActive(false);

        this.label_int.text = "???";
        this.label_men.text = "???";
        this.label_vit.text = "???";
        this.label_str.text = "???";
        this.label_hp.text = "???";
        this.label_lv.text = "1/???";

        if (character != null)
        {
            label_cost.text = character.cost + "";
            this.label_lv.text = "1/" + character.maxLv;
        }
        else
        {
            label_cost.text = "???";
            this.label_lv.text = "1/??";
        }

        if (baseChara.cost == 999)
        {
            weaponBox.SetActive(false);
        }
        else
        {
            // The bar still shows baseChara's real progress, even though its label shows only "?".
            var maxLv = MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel(baseChara.awaked_num);
            label_progress.text = "?";
            sprite_progress.fillAmount = (float)baseChara.weaponCategoryLevel / maxLv;

            if (baseChara.weaponCategoryId > 9)
            {
                weapon.spriteName = string.Format("skill_compose_{0}", baseChara.weaponCategoryId);
            }
            else
            {
                weapon.spriteName = string.Format("skill_compose_0{0}", baseChara.weaponCategoryId);
            }
        }
    }


    /// <summary>
    /// Clicks are ignored in break views. Otherwise the UnitDetail prefab is loaded from Resources,
    /// given the stored unit and pushed as a titled screen, and then the selected view is hidden.
    /// </summary>
    public void OnBaseItemClickCallback(ListItem item)
    {
        if (isBreakUnit)
        {
            return;
        }

        //show character detail
        GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
        obj.name = "UnitDetail";
        UnitDetail unitDetail = obj.GetComponent<UnitDetail>();
        unitDetail.SetCharacter(character, true);
        SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.UnitDetail_Tile, false);
        SceneController.GetInstance().SetSelectdViewVisible(false);
    }

    /// <summary>
    /// Before any Init call, character is null and nothing happens. Later enables redraw the panel
    /// through Init. A panel set up by InitUnkonwn with a non-null unit and isbreak false is also
    /// redrawn here, which replaces its placeholders.
    /// </summary>
    void OnEnable()
    {
        if (character != null && !isBreakUnit)
        {
            Init(character, isBreakUnit);
        }
    }

}
