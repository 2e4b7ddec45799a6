/*
 * Appends a non-empty line to the attached text list and also to BattleEnemyDropManager.logStr,
 * one line per call.
 */
using UnityEngine;

public class addTextLabel : MonoBehaviour
{
    public UITextList textList; 	
	
    void Start () {		
	}
	
    void Update () {		
	}

    public void addText(string str)
    {
        if (textList != null && str != string.Empty)
        {
            textList.Add(str);
            BattleEnemyDropManager.logStr.Append(str).Append("\n");
        }
    }
}
