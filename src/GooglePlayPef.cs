/*
 * Button for the achievement service. Its sprite is green while AchievementsManager reports a
 * connection and gray otherwise. When connected, a click toggles two sub-buttons; when not
 * connected, a click asks for a reconnect. The sub-buttons disconnect or show the achievements.
 * The view listens for "AchievementStatusChanged" from Awake until OnDestroy.
 */
using UnityEngine;
using Game.Events;

public class GooglePlayPef : MonoBehaviour
{
    public UI2DSprite mainSprite;
    public GameObject googlePlus;
    public GameObject googleAchievement;
    Sprite _graySprite;
    Sprite _greenSprite;

    void Awake()
    {
        Texture2D tex = (Texture2D)Resources.Load("images/ui_image/BgParts/games_controller");
        // Each sprite covers the whole texture, with its pivot at the bottom-left corner.
        _greenSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

        tex = (Texture2D)Resources.Load("images/ui_image/BgParts/games_controller_grey");
        _graySprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

        googlePlus.SetActive(false);
        googleAchievement.SetActive(false);

        // Called with no event so the sprite matches the current connection state before any event
        // arrives.
        AchievementStatusChanged(null);

        EngineEventManager.GetInstance().AddEventListener("AchievementStatusChanged", AchievementStatusChanged);
    }

    void AchievementStatusChanged(Game.Events.EngineEvent engineEvent)
    {
        if (AchievementsManager.Instance().isConnect)
        {
            mainSprite.sprite2D = _greenSprite;
        }
        else
        {
            // When the connection is lost, the sub-buttons are also hidden, so they cannot stay
            // open while disconnected.
            mainSprite.sprite2D = _graySprite;
            googlePlus.SetActive(false);
            googleAchievement.SetActive(false);
        }
    }

    public void OnMainClick()
    {
        if (AchievementsManager.Instance().isConnect)
        {
            // Both sub-buttons are shown or hidden together, based on googlePlus alone.
            if (googlePlus.activeSelf)
            {
                googlePlus.SetActive(false);
                googleAchievement.SetActive(false);
            }
            else
            {
                googlePlus.SetActive(true);
                googleAchievement.SetActive(true);
            }
        }
        else
        {
            AchievementsManager.Instance().ReConnect();
        }
    }

    public void OnGooglePlusClick()
    {
        AchievementsManager.Instance().DisConnect();
    }

    public void OnGoogleAchievementClick()
    {
        AchievementsManager.Instance().DisplayAchievement();
    }

    void OnDestroy()
    {
        // Removing the listener stops the event manager from calling this handler after the object
        // is destroyed.
        EngineEventManager.GetInstance().RemoveEventListener("AchievementStatusChanged", AchievementStatusChanged);
    }
}
