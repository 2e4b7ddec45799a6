/*
 * Shows one draggable quest image. setImageAlphe switches it between a front state with full
 * alpha, depth 100 and a shake effect, and a back state with alpha 0.71, depth 0 and no effect.
 */
using UnityEngine;

public class QuestDragItem : MonoBehaviour {
	public int index;
	public UI2DSprite image;
	public string codeName;
	public bool isFristShow;
	private LightShakeEffect effect;
	
	// Use this for initialization
	void Start () {

	}
	
	public void setData(Sprite _image)
	{
		image.sprite2D = _image;
	}
	
	public void setImageAlphe(bool value)
	{
		if(value)
		{
			image.alpha = 1;
			onTop();
		}else{
			image.alpha = 0.71f;
			onBottom();
		}
	}
	
	private void onTop()
	{
		image.depth = 100;
		// The effect is kept in a field, so repeated calls add only one while it exists.
		if( effect == null){
			effect = image.gameObject.AddComponent<LightShakeEffect>().Init (0.04f, LightShakeEffect.AnimType.X, -0.0001f, 0.5f, false, 6, 10000000);
		}
	}
	
	private void onBottom()
	{
		image.depth = 0;
		
		if (effect != null){
			Destroy (effect);
		}
	}

	private string getNameString()
	{
		string name = string.Empty;
		// Indexes 0 to 4 each map to a name and an image height; any other index returns an empty
		// string and leaves the height as it was.
		switch (index) {
		case 0:
			name = "Mypage_questBtn";
			image.height = 276;
			break;
		case 1:
			name = "Mypage_ExQuestBtn";
			image.height = 247;
			break;
		case 2:
			name = "Mypage_trainingBtn";
			image.height = 259;
			break;
		case 3:
			name = "Mypage_InventoryBtn";
			image.height = 261;
			break;
		case 4:
			name = "Mypage_ssBtn";
			image.height = 211;
			break;		
		}
		return name;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
