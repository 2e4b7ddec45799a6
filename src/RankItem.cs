/*
 * Fills one ranking row from a ranking member and the row index: rank number and medal icon,
 * striped background, level, name, value and character head.
 */
using UnityEngine;

using Game.Scene;
using Game.MasterEntities;
using Game.Language;
using Game.BusinessEntities;
using Game.Api.Model;
using Game.Scene.Common;
using Game.Util;


public class RankItem : MonoBehaviour
{
    public UILabel rank;
    public UISprite rankIcon;
    public UILabel playerLevel;
    public ListItem headInfo;
    public UILabel playerName;
    public UILabel playerPt;
	public UILabel valueUnit;
	public UISprite cellBg;

    public void LoadData(BELGeneralRankingMembers rankingMember, int index)
    {
		this.valueUnit.text = rankingMember.rank_value_unit;
        rank.text = rankingMember.rank.ToString();
        // Ranks below 4 get a "rankIcon_" sprite named after the rank, such as "rankIcon_2".
        if (rankingMember.rank < 4)
        {
            rankIcon.gameObject.SetActive(true);
            rankIcon.spriteName = "rankIcon_" + rankingMember.rank;
        }
        else
        {
            rankIcon.gameObject.SetActive(false);
        }
        // Odd rows get a grey fill, and even rows a white fill with almost no alpha, which makes a
        // striped list.
        if (index % 2 != 0)
        {
            cellBg.color = new Color(0.6f, 0.6f, 0.6f, 1f);
        }
        else
        {
			cellBg.color = new Color(1.0f, 1.0f, 1.0f,0.001f);
        }

        playerLevel.text = "RANK " + rankingMember._lv;
        playerName.text = rankingMember.name;
        // The value string is parsed as a long and given group separators. For example, "1234567"
        // shows as "1,234,567" under an English culture.
        playerPt.text = long.Parse(rankingMember.rank_value).ToString("N0");
        // Shows the member's hero character when there is one, and otherwise the NPC character,
        // passing true.
        if (rankingMember.hero_character != null)
        {
            headInfo.SetItemData(BEPlayerCharacterInfo.CharacterInfoFromPlayerCharacter(rankingMember.hero_character, false), ItemType.Character, SortType.Default);
        }
        else
        {
            headInfo.SetItemData(BEPlayerCharacterInfo.CharacterInfoFromPlayerCharacter(rankingMember.player_npc_character, true), ItemType.Character, SortType.Default);
        }
    }
}
