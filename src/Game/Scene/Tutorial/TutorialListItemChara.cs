/*
 * Shows one character entry in a tutorial list. SetData stores the JSON record, and the
 * two-argument overload also picks the base and aura sprites for an element id. Start then builds
 * the large portrait and the small thumbnail from textures held in the tutorial controller's
 * CharaList. SetData must run before Start, or no image is built.
 */
namespace Game.Scene.Tutorial{
using UnityEngine;


public class TutorialListItemChara : MonoBehaviour {

	public UI2DSprite charactorImg;

	public UISprite memberBottom;

	public UISprite memberAura;

	public GameObject spineParent;

	public UI2DSprite SmallAvata;

	private LitJson.JsonData kindId;

	private GameObject spineAnimation;

	public void SetData(LitJson.JsonData data)
    {
		kindId = data;
	}

	public void SetData(LitJson.JsonData data ,string elementId){
		SetData (data);
		// The element id is appended to a fixed prefix, so an id of "3" selects
		// "05_Unit_DeckEdit_foundation_3".
		memberBottom.spriteName = string.Format("05_Unit_DeckEdit_foundation_{0}",elementId);
		memberAura.spriteName = string.Format("05_Unit_DeckEdit_aura_{0}",elementId);
	}
	
	void CreateWormSpineWorm (){
		// The CharaList key is the record's kindId plus a suffix, so a kindId of 12 reads
		// "12_large" here and "12_thum" below. The full texture is wrapped in a sprite with a
		// centred pivot.
		Texture2D texture = TutorialController.getInstance().CharaList[kindId["kindId"].ToString()+"_large"] as Texture2D;
		charactorImg.sprite2D = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect);
		Texture2D texture2 = TutorialController.getInstance().CharaList[kindId["kindId"].ToString()+"_thum"] as Texture2D;
		SmallAvata.sprite2D = Sprite.Create(texture2, new Rect(0.0f, 0.0f, texture2.width, texture2.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect);
	}

	void Start () {
		if (kindId != null) {
			CreateWormSpineWorm ();
		}
		
	}
	
	void Update () {
	
	}
}
}
