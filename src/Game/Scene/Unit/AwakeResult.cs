/*
 * Shows the awakening result: the character's large image, a star bar, the old and new rarity
 * marks, and up to three bonus labels. SetResultCharacter fills all of these and starts a looping
 * bounce on the rarity-up text, and it takes over the texture loaded by AwakeAnimation, which
 * OnDestroy unloads. Start hooks the continue button and the scene's move-in event so the hero
 * background is set when this view slides in. AwakeContinue pops the screen stack and unhooks the
 * event.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
	public class AwakeResult : MonoBehaviour
	{
		private Game.BusinessEntities.BEPlayerCharacterInfo resultCharacter;
		public GameObject continueBtn;

		public UI2DSprite characterImage;
		public GameObject SS;
		public GameObject BA;
		public GameObject LS;

		private Texture largeTexture;

		public GameObject rarityUpPanel;
		public UILabel characterName;
		
		private int rarityUpTextIndex;
		private float rarityUpJumpHight = 20f;
		
		/// <summary>
		/// Slots for the shown bonus labels, top to bottom, 50 units apart; positionID starts at
		/// -1, so the first label shown takes slot 0.
		/// </summary>
		private Vector3[] positionArray = new Vector3[]{new Vector3(-150, -180, 0),new Vector3(-150, -230, 0),new Vector3(-150, -280, 0)};
		
		private int positionID = -1;

		public AwakeStars awakeStars;
		public UISprite oldStar;
		public UISprite newStar;
  
		private void Start()
		{
			if (SceneController.sharedInstance == null)
			{
				return;
			}
            SceneController.GetInstance().HideHeaderAndFooter(true);
			UIEventListener.Get(continueBtn).onClick = AwakeContinue;
			AddMoveEventHandler();
		}

		public void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += onViewMoveInStart;
		}

		public void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= onViewMoveInStart;
		}

		public void onViewMoveInStart(GameObject go)
		{
			// The event fires for every view that moves in, so only this object's own arrival
			// changes the background.
			if (go != gameObject)
			{
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.HeroCharacterBg);
		}

		private void RarityUpTextAnimation()
		{
			rarityUpPanel.SetActive(true);
			float frameInterval = 0.2f;

			for (int i = 0; i < rarityUpPanel.transform.childCount; i++)
			{
				// Children are visited from last to first. Each rises by rarityUpJumpHight after 2
				// s plus 0.2 s per step, so with three children the delays are 2.0, 2.2 and 2.4 s.
				GameObject go = rarityUpPanel.transform.GetChild(rarityUpPanel.transform.childCount - i - 1).gameObject;
				
				TweenParms parms = new TweenParms();
				parms.Prop("localPosition", new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + rarityUpJumpHight));
				parms.Delay(2f + frameInterval * i);
				parms.OnComplete(RarityTextBackAnimation, go);
				HOTween.To(go.transform, 0.2f, parms);
			}
		}
		
		private void RarityTextBackAnimation(TweenEvent e)
		{
			// The tween event carries the GameObject passed to OnComplete at index 0 of the parms
			// array.
			GameObject go = ((object[])e.parms)[0] as GameObject;
			
			rarityUpTextIndex ++;
			// Once every child has finished rising, the counter resets and the last child's fall
			// starts the next round, so the bounce loops until this object goes.
			if (rarityUpTextIndex == rarityUpPanel.transform.childCount)
			{
				rarityUpTextIndex = 0;

				TweenParms parms = new TweenParms();
				parms.Prop("localPosition", new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - rarityUpJumpHight));
				parms.OnComplete(RarityUpTextAnimation);
				HOTween.To(go.transform, 0.2f, parms);
			}
			else
			{
				TweenParms parms = new TweenParms();
               	parms.Prop("localPosition", new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - rarityUpJumpHight));
              	HOTween.To(go.transform, 0.2f, parms);
			}
		}
		
		public void SetResultCharacter(Game.BusinessEntities.BEPlayerCharacterInfo oc, Game.BusinessEntities.BEPlayerCharacterInfo rc, Texture texture, Game.BusinessEntities.BELCharacterAwakeResponse rs)
		{
			resultCharacter = rc;
			largeTexture = texture;

			CriAtomSourceCreator cas = new CriAtomSourceCreator();
			cas.CreateJINGLE("JIN_AROUSAL_RESULT", false, true);

			SetCharacterImage();
			
			// The super count is the gain over the base rarity; for example, base 3 and after 5
			// with total 6 give 3 normal stars, 2 super stars and 1 empty slot.
			awakeStars.SetStars(rs.rarity_num_all, rs.rarity_num_base, rs.after_rarity_num - rs.rarity_num_base, -115);
			
			SetStar(rs.before_rarity_num, rs.after_rarity_num);

			// Labels are placed in the order SS, BA, LS, so with SS hidden BA takes y -180 and LS
			// takes y -230.
			if (rs.ss_lv_up_num == 0)
			{
				SS.SetActive(false);
			}
			else
			{
				SetTextPosition(SS);
			}

			if (!rs.is_ba_up)
			{
				BA.SetActive(false);
			}
			else
			{
				SetTextPosition(BA);
			}
			
			if (!rs.is_leader_skill_add)
			{
				LS.SetActive(false);
			}
			else
			{
				SetTextPosition(LS);
			}

			RarityUpTextAnimation();

			characterName.text = rc.getHeadNameAndShortName();

		}

		private void SetTextPosition(GameObject go)
		{
			positionID ++;
			go.transform.localPosition = positionArray[positionID];
		}

		private void SetStar(int oldAwakedNum, int newAwakedNum)
		{
			oldStar.spriteName = GetSpriteName(oldAwakedNum);
			newStar.spriteName = GetSpriteName(newAwakedNum);
		}

		private string GetSpriteName(int num)
		{
			string spriteName = string.Empty;
			if (num > 2)
			{
				// For example, 4 gives "4anim_1"; values of 2 or less leave the sprite name empty.
				spriteName = num + "anim_1";
			}
			return spriteName;
		}

		private void SetCharacterImage()
		{
			characterImage.sprite2D = Sprite.Create(largeTexture as Texture2D, new Rect(0, 0, largeTexture.width, largeTexture.height), new Vector2(0.5f, 0.5f));
			characterImage.SetDimensions(867, 822);
		}
		
		public void AwakeContinue(GameObject button)
		{
			// The screen stack is popped three times in all, going back past this result screen
			// and the views pushed before it.
			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().HideHeaderAndFooter(false);

			RemoveMoveEventHandler();

			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().PopPrefab(1);
		}
		
		private void OnDestroy()
		{
			// This texture was loaded by AwakeAnimation and handed over in SetResultCharacter, so
			// it is freed here.
			UnityEngine.Resources.UnloadAsset(largeTexture);
			largeTexture = null;

			if (SceneController.sharedInstance == null)
			{
				return;
			}
			
			RemoveMoveEventHandler();
		}

		private void Update()
		{
            
		}

	}
}
