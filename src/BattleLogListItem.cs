/*
 * One battle log row: setValue writes the given text into its label, and the list that creates it
 * stores a click callback in callBack.
 */
using UnityEngine;

public class BattleLogListItem : MonoBehaviour
{

    public UILabel lable;
    [HideInInspector]
    public onClickCallBack callBack = null;
    public delegate void onClickCallBack();

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void setValue(string str) {
        lable.text = str;
    } 

    public void onClick() {
        
    }
}
