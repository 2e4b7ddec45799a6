/*
 * Fills one label with a drop source's description, or with a question-mark placeholder until the
 * player's progress reaches that quest. The two SetItemData overloads run the same logic for
 * material and ingredient drop records, reading cleared quest groups from the sign-in response
 * held in PlayerData.
 */
using System.Linq;
using UnityEngine;
using Game.MasterEntities;
using Game.GlobalData;
public class Equipmentdetailitemset : MonoBehaviour {

    public UILabel desciption;

    public void SetItemData(MEqupmentDropMaterial data)
    {
        string name = string.Empty;

        // Ids whose decimal text starts with the digit 8 skip the progress check: 8001 always
        // shows its description, while 1801 goes on to the cleared-group comparison.
        if(data.m_quest_id.ToString()[0].ToString() == "8")
        {
            name = data.description;
        }
        else
        {
            var clearedMquest = PlayerData.playerSignInResponseData.current_cleared_quest_groups;
            // Only the first cleared quest group is compared. An empty group list hides the source.
            if (clearedMquest.Any() && data.m_quest_id <= clearedMquest[0].last_m_quest_id)
            {
                name = data.description;
            }
            else
            {
                name = "？？？？？";
            }
        }

        desciption.text       = name;
    }

    public void SetItemData(MEqupmentDropingredient data)
    {
        string name = string.Empty;

        if (data.m_quest_id.ToString()[0].ToString() == "8")
        {
            name = data.description;
        }
        else
        {
            var clearedMquest = PlayerData.playerSignInResponseData.current_cleared_quest_groups;

            // Same rule as the material overload: with last_m_quest_id 500, id 500 shows the
            // description and 501 shows the placeholder.
            if (clearedMquest.Any() && data.m_quest_id <= clearedMquest[0].last_m_quest_id)
            {
                name = data.description;
            }
            else
            {
                name = "？？？？？";
            }
        }

        desciption.text       = name;
    }

}
