/*
 * Reports its row index through OnClicked when the row is clicked.
 */
using UnityEngine;

public class RankPopupItem : MonoBehaviour 
{
    public UILabel name;
    public int index;

    public System.Action<int> OnClicked;
    public UISprite bg;

    void OnClick() 
    {
        OnClicked(index);
    }
}
