/*
 * Drives a character detail screen. It fills the status, experience, rarity-star, skill,
 * equipment, profile and weapon-proficiency widgets for one character, and lets the player step
 * through roleList by swiping the portrait or pressing the arrow buttons. SetCharacter is the
 * entry point: it picks selectIndex through getIndex, recreates stars and starts the setData
 * coroutine, which later card switches depend on. Each switch tweens the portrait out, moves
 * selectIndex with wraparound, reruns setData and re-enables input when the return tween ends.
 * Favorite toggling and weapon-category changes go through logic components whose callbacks update
 * the shared playerCharacter and its widgets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.MasterEntities;
using Game.Scene.Common;
using Game.Api.Model.Awake;

namespace Game.Scene.Unit
{
	/// <summary>
	/// Keeps the character on screen in playerCharacter and its position in roleList in
	/// selectIndex. Every refresh, whether from SetCharacter or a card switch, goes through
	/// setData, so a widget filled anywhere else will not follow card switches.
	/// </summary>
	public class UnitDetail : MonoBehaviour
	{
        public bool displayFav = true;
		/// <summary>
		/// 可切换的人物卡列表
		/// </summary>
		public List<BEPlayerCharacterInfo> roleList=new List<BEPlayerCharacterInfo>();
		/// <summary>
		/// 将要切换列表中的序号
		/// </summary>
		private int unitId;
		/// <summary>
		/// Character currently on screen. setData sets it from its argument, but for a card that is
		/// neither a friend's nor an NPC it then swaps in the hero record from BEPlayerInfoManager.
		/// From then on, later labels, the favorite toggle and the equipment popups read that
		/// record.
		/// </summary>
		private BEPlayerCharacterInfo playerCharacter;
		/// <summary>
		/// 可切换的人物卡列表中的序号
		/// </summary>
		private int selectIndex;
        /// <summary>
        /// 人物信息面板
        /// </summary>
        public GameObject unitFrame;
        /// <summary>
        /// 人物语音按钮
        /// </summary>
		public UISprite voiceButton;
		/// <summary>
		/// 名字
		/// </summary>
        public UILabel nameLabel;
        /// <summary>
        /// 习熟度
        /// </summary>
        public UILabel familarityLabel;
        /// <summary>
        /// 属性图标
        /// </summary> 
        public UISprite styleIcon;
        /// <summary>
        /// 武器图标
        /// </summary>
		public UISprite weaponCategory;

		/// <summary>
		/// Frame drawn around weaponCategory; setData shows and hides it together with that icon.
		/// </summary>
		public GameObject weaponCategoryRound;
        /// <summary>
        /// 武器名称
        /// </summary>
        public UILabel weaponCategoryName;
		/// <summary>
		/// 武器图标上的转圈
		/// </summary>
		public UISprite weaponCategoryCircle;

		/// <summary>
		/// Button that opens the weapon category list. addWeaponCategory wires its click, and
		/// setData shows it only for the hero card when isFromParty is false.
		/// </summary>
		public UISprite weaponCategorChange;
		
		/// <summary>
		/// 状态按钮
		/// </summary>
		public GameObject statusBtn;
		/// <summary>
		/// 技能按钮
		/// </summary>
		public GameObject skillBtn;
		/// <summary>
		/// 装备按钮
		/// </summary>
		public GameObject equipmentBtn;
		/// <summary>
		/// 介绍按钮
		/// </summary>
		public GameObject profileBtn;


        /// <summary>
        /// Comment text and head name labels; setData fills and shows them only for non-NPC
        /// characters and hides them otherwise.
        /// </summary>
        public UILabel displayComment;
        public UILabel headName;

		/// <summary>
		/// 状态面板
		/// </summary>
		public GameObject statusPanel;
		/// <summary>
		/// HP
		/// </summary>
		public UILabel hpLabel;
		/// <summary>
		/// HP装备加成
		/// </summary>
		public UILabel hpFromEuipment;
		/// <summary>
		/// INT
		/// </summary>
		public UILabel intLabel;
		/// <summary>
		/// INT装备加成
		/// </summary>
		public UILabel intFromEuipment;
		/// <summary>
		/// LV
		/// </summary>
		public UILabel lvLabel;
		/// <summary>
		/// STR
		/// </summary>
		public UILabel strLabel;
		/// <summary>
		/// STR装备加成
		/// </summary>
		public UILabel strFromEuipment;
		/// <summary>
		/// VIT
		/// </summary>
		public UILabel vitLabel;
		/// <summary>
		/// VIT装备加成
		/// </summary>
		public UILabel vitFromEuipment;
		/// <summary>
		/// MEN
		/// </summary>
		public UILabel menLabel;
		/// <summary>
		/// MEN装备加成
		/// </summary>
		public UILabel menFromEuipment;
		/// <summary>
		/// COST
		/// </summary>
		public UILabel costLabel;
		/// <summary>
		/// 升级进度条
		/// </summary>
		public UISlider expBar;

		/// <summary>
		/// 奥义和技能面板
		/// </summary>
		public GameObject skillPanel;

		/// <summary>
		/// 装备面板
		/// </summary>
		public GameObject equipmentPanel;
		/// <summary>
		/// 武器加成按钮
		/// </summary>
		public GameObject weaponBonusButton;
		/// <summary>
		/// 防具附加效果按钮
		/// </summary>
		public GameObject armorAttachedButton;
		/// <summary>
		/// 饰品附加效果按钮
		/// </summary>
		public GameObject accessoryAttachedButton;

		/// <summary>
		/// 介绍面板
		/// </summary>
		public GameObject profilePanel;
		/// <summary>
		/// 男性标识
		/// </summary>
		public GameObject male;
		/// <summary>
		/// 女性标识
		/// </summary>
		public GameObject female;

		/// <summary>
		/// 人物背景大图片
		/// </summary>
		public SpriteRenderer roleImage;
		/// <summary>
		/// 上一页按钮
		/// </summary>
		public UISprite frontBtn;
        /// <summary>
        /// 下一页按钮
        /// </summary>
		public UISprite nextBtn;

		/// <summary>
		/// 从人物背景大图点击到下一张时是否响应拖拽滑动功能
		/// </summary>
		public bool scrollEnabe = true;

		#region 分发回调调用的方法
		/// <summary>
		/// 分发回调调用的方法
		/// </summary>
		public BELGeneralAPILogic.FunctionDel backFun;
		#endregion

		/// <summary>
		/// 升级所需经验
		/// </summary>
		public UILabel needExpLabel;
		/// <summary>
		/// Like-point icon and its number label. setData shows them on non-hero cards unless
		/// isFriend is set. The number is "-" when cost is 999, plain text below 100, and wrapped
		/// in NGUI color markup at 100 or more.
		/// </summary>
		public GameObject shioicon;
        public UILabel shioNumLabel;
		/// <summary>
		/// Character type icon, shown only for NPC characters. Its sprite name is "charaType_0"
		/// followed by npcCharacterTypeId, so type 2 becomes "charaType_02".
		/// </summary>
		public UISprite characterTypeIcon;
		/// <summary>
		/// 奥义技能名
		/// </summary>
		public UILabel swordskillname;
		/// <summary>
		/// 奥义描述
		/// </summary>
		public UILabel SwordSkilldescript;

		/// <summary>
		/// Placeholder label shown as a white "---" in place of the leader skill name and
		/// description. It appears when base_rarity_num is 0 or when master data has no leader
		/// skill for the id.
		/// </summary>
		public UILabel SwordSkillnull;

        /// <summary>
        /// 收藏按钮
        /// </summary>
        public GameObject favoriteBtn;
		/// <summary>
		/// When true, SetFavorite keeps the favorite button visible for NPCs but disables its
		/// collider and tints it mid gray.
		/// </summary>
		public bool isSell = false;

        /// <summary>
        /// 是否处理排序功能
        /// </summary>
        public bool isSort = false;

        /// <summary>
        /// 不包含主角
        /// </summary>
        [HideInInspector]
        public bool excludeHero = false;
        /// <summary>
        /// 是否是好友，只显示，不可切换
        /// </summary>
        [HideInInspector]
        public bool isFriend = false;
        /// <summary>
        /// 是否从编队中打开，从编队打开时，不允许更换武器使用习熟度
        /// </summary>
        [HideInInspector]
        public bool isFromParty = false;
		/// <summary>
		/// Sets the header and subscribes to scene move events, which OnDestroy undoes. It also
		/// wires the voice button and enables the portrait collider only when isSort is set.
		/// nextMoveComplete and frontMoveComplete turn that collider back on after any card switch.
		/// </summary>
		public void Start()
		{
			// 重置导航条样式为左边为返回按钮的样式
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
			// 设置标题
			SceneController.GetInstance().SetHeaderText(LanguageJP.UnitDetail_Tile);

            AddMoveEventHandler();

			UIEventListener.Get(voiceButton.gameObject).onClick = VoiceButtonClicked;

            //如果是从编队排序
            if (isSort)
                roleImage.GetComponent<BoxCollider> ().enabled = true;
            else
                roleImage.GetComponent<BoxCollider>().enabled = false;
		}

		/// <summary>
		/// Moves the portrait horizontally with the pointer while it is pressed. The new x is the
		/// pointer's offset from mousePos captured on press; y and z stay at 90 and -300.
		/// roleOnPress clears isPress when scrollEnabe is false, so the portrait does not follow
		/// drags then.
		/// </summary>
		private void roleOnDrag(GameObject go, Vector2 delta)
		{
			if(isPress)
			{
				float stepX = Input.mousePosition.x - mousePos.x;
                roleImage.gameObject.transform.localPosition = new Vector3(stepX, 90f, -300f);
			}
		}

		/// <summary>
		/// Press state and start positions shared between roleOnPress and roleOnDrag. mousePos is
		/// set on a mouse press and touchPos on a touch press.
		/// </summary>
		private bool isPress;
		private Vector3 mousePos;
		private Vector2 touchPos;

		/// <summary>
		/// Horizontal swipe distance divided by three, measured on release; a negative value means
		/// the pointer moved left.
		/// </summary>
		private float delayX;

		/// <summary>
		/// Records the pointer position on press and, on release, decides whether the swipe was
		/// long enough to switch cards. Example: pressing at x 500 and releasing at x 440 gives
		/// delayX = -(500 - 440) / 3 = -20, which is below -10, so the next card is shown. A
		/// release at x 560 gives 20 and the previous card. Moves of 30 pixels or less in either
		/// direction switch nothing.
		/// </summary>
		private void roleOnPress(GameObject go, bool _isPress)
		{
            isPress = _isPress;
			if(scrollEnabe)
			{
				if(_isPress)
				{
					if(Input.touchCount > 0)
					{
						touchPos = Input.GetTouch(0).position;
					}

					if(Input.GetMouseButtonDown(0))
					{
						mousePos = Input.mousePosition;
					}
				}
				else
				{
					// On release, the first touch's current position is compared with the stored
					// touch position; with no touch, the mouse position is compared with mousePos
					// instead.
					if(Input.touchCount > 0)
					{
						delayX = -(touchPos.x - Input.GetTouch(0).position.x) / 3;
					}
					else
					{
						delayX = -(mousePos.x - Input.mousePosition.x) / 3;
					}
                    
					
				    if (delayX < -10)
				    {
                        new CriAtomSourceCreator().CreateSE("SE_010005");
                        nextDrag();
				    }
				    else if (delayX > 10)
				    {
                        new CriAtomSourceCreator().CreateSE("SE_010005");
                        frontDrag();
				    }
				}
			}
			else
			{
				isPress = false;
			}
		}

		/// <summary>
		/// 上一张
		/// </summary>
		private void frontDrag()
		{
			// Wraps from the first card to the last, so with 5 cards index 0 becomes 4.
			selectIndex--;
			if(selectIndex == -1)
			{
				selectIndex = roleList.Count - 1;
			}
            // All three colliders stay off during the tween so that no second switch can start
            // mid-animation; frontMoveComplete turns them back on.
            nextBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            frontBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            roleImage.GetComponent<BoxCollider>().enabled = false;
            // Slides the current portrait out to x 700 over 0.3 seconds; frontDragCompleted then
            // brings the new card in.
            HOTween.To((roleImage.gameObject.transform), 0.3f, new TweenParms().Prop("localPosition", new Vector3(700, 90f, -300f)).OnComplete(frontDragCompleted));
		}

		/// <summary>
		/// 下一张
		/// </summary>
		private void nextDrag()
		{
			// Wraps past the last card back to index 0.
			selectIndex++;
			if(selectIndex == roleList.Count)
			{
				selectIndex = 0;
			}
            nextBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            frontBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            roleImage.GetComponent<BoxCollider>().enabled = false;
            // Slides the portrait out to the left, the opposite direction to frontDrag, and hands
            // over to nextDragCompleted.
            HOTween.To((roleImage.gameObject.transform), 0.3f, new TweenParms().Prop("localPosition", new Vector3(-700, 90f, -300f)).OnComplete(nextDragCompleted));
		}

		/// <summary>
		/// 到右侧切换下一张
		/// </summary>
		private void nextDragCompleted()
		{
            // Places the portrait off screen on the right and clears its sprite so the old image
            // is not visible while the new one loads. It then tweens the portrait to the centre
            // while setData refreshes the panel in parallel.
            roleImage.gameObject.transform.localPosition =  new Vector3(700, 90f, 3f);
			roleImage.sprite = null;
            HOTween.To((roleImage.gameObject.transform), 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 90f, -300f)).OnComplete(nextMoveComplete));
            StartCoroutine(setData(roleList[selectIndex]));
		}

        /// <summary>
        /// Runs when the incoming tween ends. It greys and disables the next button only on the
        /// last index, and restores the previous button and the portrait collider. Swipes on the
        /// portrait are not limited by these button states.
        /// </summary>
        private void nextMoveComplete()
        {
            if (selectIndex == roleList.Count - 1)
            {
                nextBtn.color = Color.gray;
                nextBtn.gameObject.GetComponent<BoxCollider>().enabled =false;
            }
            else
            {
                nextBtn.color = Color.white;
                nextBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            frontBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            frontBtn.color = Color.white;
            roleImage.GetComponent<BoxCollider>().enabled = true;
        }

		/// <summary>
		/// 到左侧切换上一张
		/// </summary>
		private void frontDragCompleted()
		{
            // Mirror of nextDragCompleted: the portrait starts from the left edge, so the new card
            // slides in from the left.
            roleImage.gameObject.transform.localPosition = new Vector3(-700, 90f, -300f);
			roleImage.sprite = null;
            HOTween.To((roleImage.gameObject.transform), 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 90f, -300f)).OnComplete(frontMoveComplete));
            StartCoroutine(setData(roleList[selectIndex]));
		}

        /// <summary>
        /// Greys and disables the previous button only at index 0; the next button and the portrait
        /// collider are re-enabled on every call.
        /// </summary>
        private void frontMoveComplete()
        {
            if (selectIndex == 0)
            {
                frontBtn.color = Color.gray;
                frontBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                frontBtn.color = Color.white;
                frontBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            nextBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            nextBtn.color = Color.white;
            roleImage.GetComponent<BoxCollider>().enabled = true;
        }
        
        /// <summary>
        /// Skips cleanup when the scene controller singleton is already gone. Otherwise it restores
        /// the footer and unsubscribes, so the controller's events no longer hold delegates to this
        /// destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            SceneController.GetInstance().HideFooter(false);
            RemoveMoveEventHandler();
        }

		/// <summary>
		/// Pairs with RemoveMoveEventHandler. Both must use the same handler methods for the -= in
		/// OnDestroy to detach them.
		/// </summary>
		private void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
			SceneController.GetInstance().onMoveOutStart += OnViewMoveOutStart;
		}

		private void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
			SceneController.GetInstance().onMoveOutStart -= OnViewMoveOutStart;
		}

		/// <summary>
		/// Move events fire for every view, so this handler acts only when the moving view is this
		/// object; entering the view hides the footer.
		/// </summary>
		private void OnViewMoveInStart(GameObject go)
		{
			if(go != gameObject)
			{
				return;
			}

			SceneController.GetInstance().HideFooter(true);
		}

		/// <summary>
		/// When this view leaves, the footer is shown again, backFun is told to rebuild its list,
		/// and the party container's detail flag is cleared.
		/// </summary>
		private void OnViewMoveOutStart(GameObject go)
		{
			if(go != gameObject)
			{
				return;
			}

            SceneController.GetInstance().HideFooter(false);

			//切换了人物卡，重新构造人物列表
			if(backFun != null)
			{
                backFun(true, null);
			}
			
			//还原
			PartyMemberContainer.isDetail = false;
		}

        /// <summary>
        /// Finds where character sits in roleList and returns its index, or -1 when it is absent.
        /// Unless isSort is set, roleList is first replaced with the full owned-character list.
        /// Unless excludeHero is set, the hero is then inserted at index 0, shifting every other
        /// index by one. On a match, the character takes the listed entry's swordSkill and the
        /// favorite button is refreshed.
        /// </summary>
        int getIndex(BEPlayerCharacterInfo character)
        {
            if (!isSort)
            {
                roleList = null;
                roleList = BEPlayerInfoManager.GetCharactersList();
            }
            if (!excludeHero)
                roleList.Insert(0, BEPlayerInfoManager.GetPlayerCharacterInfo());
            for (int i = 0; i < roleList.Count; i++)
            {
                if (character.id == roleList[i].id)
                {
                    //因为获取所有角色列表没有奥义，但是到详情时需要奥义，故从自己拥有列表获取奥义信息
                    character.swordSkill = roleList[i].swordSkill;

                    SetFavorite(character);

                    return i;
                }
            }
            return -1;
        }

		//交易场景打开详情，不响应切换
		public void SetFavorite(BEPlayerCharacterInfo character)
		{
			// The favorite button exists only for NPC characters, and its sprite name shows the
			// current favorite state.
			favoriteBtn.SetActive(character.isNPC);
			UISprite favSprite = favoriteBtn.GetComponent<UISprite>();
			
			if(character.isNPC)
			{
				favSprite.spriteName = character.is_favorite ? "addFavoriteBtn_Detail_active" : "addFavoriteBtn_Detail";
			}

			if(isSell)
			{
				favoriteBtn.collider.enabled = false;
				favoriteBtn.GetComponent<UISprite>().color = new Color(128/255f,128/255f,128/255f);
			}
        }


        /// <summary>
        /// 角色收藏操作按钮
        /// </summary>
        public void OnCharacterFavoriteClicked()
        {
            // Starts a favorite toggle request for the shown character by adding a logic component
            // and setting launch. The requested state is the opposite of the current is_favorite,
            // and OnFavoriteSuccess receives the result.
            BELCharacterFavoriteLogic logic = gameObject.AddComponent<BELCharacterFavoriteLogic>();
            logic.player_npc_character_id = playerCharacter.id;
            logic.isFavorite = !playerCharacter.is_favorite;
            logic.functionDel = OnFavoriteSuccess;
            logic.launch = true;
        }

        /// <summary>
        /// Removes the request component whatever the result. It flips is_favorite and the button
        /// sprite only on success, so a failed request leaves the display unchanged.
        /// </summary>
        private void OnFavoriteSuccess(bool succeed, object obj)
        {
            BELCharacterFavoriteLogic logic = gameObject.GetComponent<BELCharacterFavoriteLogic>();
            if (logic != null)
            {
                DestroyObject(logic);
            }

            string tips = string.Empty;
            if (succeed == true)
            {
                playerCharacter.is_favorite = !playerCharacter.is_favorite;
                UISprite favSprite = favoriteBtn.GetComponent<UISprite>();
                favSprite.spriteName = playerCharacter.is_favorite ? "addFavoriteBtn_Detail_active" : "addFavoriteBtn_Detail";
            }
        }

		/// <summary>
		/// Entry point for showing a character. For friends it disables the portrait collider and
		/// the arrow sprites and hides the favorite button, leaving selectIndex as it was.
		/// Otherwise selectIndex comes from getIndex and falls back to 0 when the character is not
		/// found. stars is recreated before setData runs, which both setData and later card
		/// switches rely on.
		/// </summary>
		public void SetCharacter(BEPlayerCharacterInfo character, bool showBtn = false)
		{
            if (isFriend)
            {
                roleImage.GetComponent<BoxCollider>().enabled = false;
                frontBtn.enabled = false;
                nextBtn.enabled = false;
                favoriteBtn.SetActive(false);
            }
            else
            {
			    this.selectIndex = getIndex(character);
			    if(this.selectIndex == -1)
			    {
				    //选中的人物卡没有在背景里找到，那么选中第一张人物卡
				    this.selectIndex = 0;
			    }
            }
			stars = new List<GameObject>();
			StartCoroutine(setData(character));
		}

		/// <summary>
		/// 星级L
		/// </summary>
		private List<GameObject> stars;

		/// <summary>
		/// Resting positions of the unit skill name labels
		/// </summary>
		private Vector3[] skillNamePos;
		
		/// <summary>
		/// Coroutine that rebuilds every widget for character and finishes by loading the portrait.
		/// It yields one frame for each star destroyed or created and for each unit-skill slot, so
		/// the panel fills in over several frames.
		/// </summary>
		private	IEnumerator setData(BEPlayerCharacterInfo character) 
		{
			// Destroys the previous card's star objects one per frame, then clears the list.
			for(int i=0; i < stars.Count; i++ )
			{
				GameObject star =stars[i];
				Destroy(star);
				yield return 1;
			}
			stars.Clear();
			
			playerCharacter = character;
			
			VoiceButtonEnable();

            // Hero card, meaning the screen is not a friend's and the character is not an NPC. It
            // uses the hero background and computes experience from the passed character before
            // playerCharacter is swapped for the hero record.
            if (isFriend == false && playerCharacter.isNPC == false)
            {
                SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.HeroCharacterBg, false);

                // At maximum level there are three cases. If nextLvExp is 0, MAX is shown with a
                // full bar. If experience is at or past nextLvExp, the bar is full with "1"
                // remaining. Otherwise the normal fraction is shown.
                if (playerCharacter.currentLv == playerCharacter.maxLv)
                {
                    if (playerCharacter.nextLvExp == 0)
                    {
                        expBar.value = 1;
                        expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = false;
                        expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = true;
                        needExpLabel.text = string.Empty;
                    }
                    else if (playerCharacter.currentExp >= playerCharacter.nextLvExp)
                    {
                        expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = true;
                        expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = false;
                        expBar.value = 1f;
                        needExpLabel.text = "1";
                    }
                    else
                    {
                        expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = true;
                        expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = false;
                        // Example: currentExp 300 and nextLvExp 1000 give a bar value of 0.3 and
                        // "700" needed.
                        expBar.value = (float)playerCharacter.currentExp / (float)playerCharacter.nextLvExp;
                        needExpLabel.text = (playerCharacter.nextLvExp - playerCharacter.currentExp).ToString();
                    }
                }
                else
                {
                    expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = true;
                    expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = false;
                    expBar.value = (float)playerCharacter.currentExp / (float)playerCharacter.nextLvExp;
                    needExpLabel.text = (playerCharacter.nextLvExp - playerCharacter.currentExp).ToString();
                }
                
                // From here on playerCharacter is the hero record, so all later labels show the
                // hero's data.
                playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
                	
				// The hero's weapon proficiency comes from sign-in data in addWeaponCategory, not
				// from the character's own weaponCategoryLevel.
				addWeaponCategory();

				weaponCategorChange.gameObject.SetActive(!isFromParty);
				weaponCategory.gameObject.SetActive(true);
                weaponCategoryRound.SetActive(true);
                shioicon.SetActive(false);
                characterTypeIcon.gameObject.SetActive(false);
            }
            else
            {
                // Non-hero or friend card. At maximum level the bar is full with MAX and no
                // remaining count; otherwise the fraction and the remainder are shown.
                SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.StartUp, false);
				
                if (playerCharacter.currentLv == playerCharacter.maxLv)
                {
                    expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = false;
                    expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = true;
                    expBar.value = 1;
                    needExpLabel.text = string.Empty;
                }
                else
                {
                    expBar.transform.FindChild("NeedTitle").GetComponent<UILabel>().enabled = true;
                    expBar.transform.FindChild("MAXLabel").GetComponent<UILabel>().enabled = false;
                    expBar.value = (float)playerCharacter.currentExp / (float)playerCharacter.nextLvExp;
                    needExpLabel.text = (playerCharacter.nextLvExp - playerCharacter.currentExp).ToString();
                }
				
                weaponCategorChange.gameObject.SetActive(false);   

                if (playerCharacter.isNPC == true)
                {
                    characterTypeIcon.gameObject.SetActive(true);
                    string imageName = string.Format("charaType_0" + playerCharacter.npcCharacterTypeId);
                    characterTypeIcon.spriteName = imageName;
                }
                else
                {
                    characterTypeIcon.gameObject.SetActive(false);
                }

                // With cost 999 the weapon category display is cleared and hidden.
                if (playerCharacter.cost == 999)
                {
                    familarityLabel.text = string.Empty;
                    weaponCategoryName.text = string.Empty;
                    weaponCategory.gameObject.SetActive(false);
                    weaponCategoryRound.SetActive(false);
                }
                else
                {
                    weaponCategory.gameObject.SetActive(true);
                    weaponCategoryRound.SetActive(true);
                    familarityLabel.text = playerCharacter.weaponCategoryLevel.ToString();
                    // The proficiency ceiling depends on awaked_num. Reaching the ceiling gives a
                    // red label and a full red circle. Below it the yellow circle fills
                    // proportionally, so level 5 of 10 gives 0.5.
                    if (playerCharacter.weaponCategoryLevel == MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel(playerCharacter.awaked_num))
                    {
                        familarityLabel.color = new Color(235f / 255f, 44f / 255f, 102f / 255f);
                        weaponCategoryCircle.fillAmount = 1f;
                        weaponCategoryCircle.spriteName = "05_Unit_skillCircle_red";
                    }
                    else
                    {
                        familarityLabel.color = new Color(1f, 201f / 255f, 0f);
                        weaponCategoryCircle.fillAmount = (float)playerCharacter.weaponCategoryLevel / (float)MasterData.GetMNpcCharacterAwakeSwordSkillMaxLevel(playerCharacter.awaked_num);
                        weaponCategoryCircle.spriteName = "05_Unit_skillCircle_Yellow";

                    }
                    // Pads single-digit ids to two digits: id 3 gives "skill_compose_03" and id 12
                    // gives "skill_compose_12".
                    if (playerCharacter.weaponCategoryId > 9)
                    {
                        weaponCategory.spriteName = string.Format("skill_compose_{0}", playerCharacter.weaponCategoryId);
                    }
                    else
                    {
                        weaponCategory.spriteName = string.Format("skill_compose_0{0}", playerCharacter.weaponCategoryId);
                    }
                    weaponCategoryName.text = playerCharacter.weaponCategoryName;
                }
                

                if (isFriend)
                {
                    shioicon.SetActive(false);
                }
                else
                {
                    shioicon.SetActive(true);
                    if (playerCharacter.cost == 999)
                    {
                        shioNumLabel.text = "-";
                    }
                    else if (playerCharacter.like_point < 100)
                    {
                        shioNumLabel.text = playerCharacter.like_point.ToString();
                    }
                    else
                    {
                        shioNumLabel.text = string.Format("[f5d001]{0}[-]", playerCharacter.like_point);
                    }
                }

			}

            if (!playerCharacter.isNPC)
            {
                displayComment.gameObject.SetActive(true);
                headName.gameObject.SetActive(true);
                displayComment.text=playerCharacter.displayComment;
                headName.text = playerCharacter.getHeadNameAndShortName();
            }
            else
            {
                displayComment.gameObject.SetActive(false);
                headName.gameObject.SetActive(false);
            }
            // Atlas, parent and star count shared by both star loops below. maxRarity fixes how
            // many stars are laid out, whatever the character's rarity.
            UIAtlas atlas = Resources.Load("images/UIImage_New", typeof(UIAtlas)) as UIAtlas;
			Transform parent= gameObject.transform.FindChild("infoPanel");
            int maxRarity = Game.GlobalData.MasterData.mCharacterAwakeCommon.max_rarity_num;
			// With base_rarity_num 0, the first rarity stars are filled and the rest are empty,
			// and no leader skill is shown.
			if (playerCharacter.base_rarity_num == 0)
			{
				for (int i = 0; i < maxRarity; i++)
				{
					GameObject star = new GameObject();
					UISprite starSprite = star.AddComponent<UISprite>();
					
					star.name = "Rarity";
					starSprite.atlas = atlas;
					if (i < playerCharacter.rarity)
						starSprite.spriteName = "Rarity";
					else
						starSprite.spriteName = "Rarity_empty";
					
					star.transform.parent = parent;
                    //NGUI Bug，当星星数量大于3个时。间隔不为-29もしくは37，效果非常奇怪。为了不改变公用图片，临时这么处理
					star.transform.localPosition = new Vector3(-157 + 30 * i, -23, 0);
					
					
					
					// Stars sit 30 units apart starting from x -157, so star 0 is at -157 and star
					// 4 at -37. Depth 3 draws them above the panel, and MakePixelPerfect sizes
					// each one to its sprite before the scale is set to one.
					starSprite.depth = 3;
					
					starSprite.MakePixelPerfect();
				
					star.transform.localScale = new Vector3(1,1,1);
					// Tracked so that the next setData call can destroy them.
					stars.Add(star);
					
					yield return 1;

				}
                swordskillname.gameObject.SetActive(false);
                SwordSkilldescript.gameObject.SetActive(false);
                SwordSkillnull.gameObject.SetActive(true);
                SwordSkillnull.text = "---";
                SwordSkillnull.color = Color.white;
                
			}
			else
			{
                // With a base rarity, stars up to base_rarity_num are normal, those up to rarity
                // use the awakened sprite, and the rest are empty. For example, base 3, rarity 5
                // and maxRarity 6 give three normal, two awakened and one empty star.
                for (int i = 0; i < maxRarity; i++)
                {
                    GameObject star = new GameObject();
                    UISprite starSprite = star.AddComponent<UISprite>();
					
                    star.name = "Rarity";
                    starSprite.atlas = atlas;
                    if (i < playerCharacter.base_rarity_num)
                        starSprite.spriteName = "Rarity";
                    else if (i < playerCharacter.rarity
                            && i >= playerCharacter.base_rarity_num)
                        starSprite.spriteName = "star_awake";
                    else
                        starSprite.spriteName = "Rarity_empty";
					
                    star.transform.parent = parent;
                    //NGUI Bug，当星星数量大于3个时。间隔不为-29もしくは37，效果非常奇怪。为了不改变公用图片，临时这么处理
					star.transform.localPosition = new Vector3(-157 + 30 * i, -23, 0);
					
					
					
                    starSprite.depth = 3;
					
                    starSprite.MakePixelPerfect();
				
                    star.transform.localScale = new Vector3(1, 1, 1);
                    stars.Add(star);
					
                    yield return 1;

                }
                // The leader skill comes from master data by id; a missing entry shows the "---"
                // placeholder instead of the name and description.
                MLeaderSkill Swordskill = MasterData.GetMLeaderSkill(playerCharacter.m_leader_skill_id);
                if (Swordskill == null)
                {
                    swordskillname.gameObject.SetActive(false);
                    SwordSkilldescript.gameObject.SetActive(false);
                    SwordSkillnull.gameObject.SetActive(true);
                    SwordSkillnull.text = "---";
                    SwordSkillnull.color = Color.white;
                }
                else
                {
                    swordskillname.gameObject.SetActive(true);
                    swordskillname.text = Swordskill.name;
                    SwordSkilldescript.gameObject.SetActive(true);
                    SwordSkilldescript.text = Swordskill.description;
                    SwordSkillnull.gameObject.SetActive(false);
                }
			}

            nameLabel.text = playerCharacter.getHeadNameAndShortName();
            // The element icon name is built from the elemental ID, such as "icon_element_2" for
            // ID 2.
            styleIcon.spriteName = string.Format("icon_element_{0}", playerCharacter.elemental.ID);

            profilePanel.transform.FindChild("longName").GetComponent<UILabel>().text = playerCharacter.longName;
            profilePanel.transform.FindChild("description").GetComponent<UILabel>().text = playerCharacter.description;
			// A sex value of 1 shows the male mark; any other value shows the female mark.
			if (playerCharacter.sex == 1)
			{
				male.SetActive(true);
				female.SetActive(false);
			}
			else
			{
				female.SetActive(true);
				male.SetActive(false);
			}

			// HP has no equipment difference label. The other four stats show the gap between
			// their Get value and the matching base field.
			hpLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetHp());
			hpFromEuipment.text = string.Empty;

			lvLabel.text = string.Format("{0}/{1}", playerCharacter.currentLv, playerCharacter.maxLv);

			intLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetINT());
			intFromEuipment.text = GetStatusChanedValueString(playerCharacter.GetINT() - playerCharacter.intl);

			vitLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetVIT());
			vitFromEuipment.text = GetStatusChanedValueString(playerCharacter.GetVIT() - playerCharacter.vit);

			strLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetSTR());
			strFromEuipment.text = GetStatusChanedValueString(playerCharacter.GetSTR() - playerCharacter.str);

			menLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetMEN());
			menFromEuipment.text = GetStatusChanedValueString(playerCharacter.GetMEN() - playerCharacter.men);

            costLabel.text = (playerCharacter.cost).ToString();
			// Cost 999 hides the skill and equipment tabs and moves the profile tab to x -77.47.
			if (playerCharacter.cost == 999)
			{
                profileBtn.transform.localPosition = new Vector3(-77.47f, -228, 0);
				equipmentBtn.SetActive(false);
				skillBtn.SetActive(false);

				if(skillPanel.activeSelf || equipmentPanel.activeSelf)//经过测试，当所选中角色与当前角色不一致，并且选中角色为主角时，会出现人物技能界面存在，导致后面的对象到null的情况。
				{
					StatusBtnClicked();
				}
			}
			else
			{
                // Otherwise all tabs are shown and the profile tab returns to x 237.48.
                profileBtn.transform.localPosition = new Vector3(237.48f, -228, 0);
				equipmentBtn.SetActive(true);
				skillBtn.SetActive(true);
				
                // The sword skill section shows the name, styled by weaponCategoryLevel, with its
                // power as the description, or blanks both when the character has no sword skill.
                GameObject swordSkill = skillPanel.transform.FindChild("swordSkill").gameObject;
				if(playerCharacter.swordSkill != null)
				{
					SwordSkillnameLable(swordSkill.transform.FindChild("name").GetComponent<UILabel>(),playerCharacter.weaponCategoryLevel);
					swordSkill.transform.FindChild("description").GetComponent<UILabel>().text = playerCharacter.swordSkill.power.ToString();
				}
				else
				{
					swordSkill.transform.FindChild("name").GetComponent<UILabel>().text = string.Empty;
					swordSkill.transform.FindChild("description").GetComponent<UILabel>().text = string.Empty;
				}

                GameObject unitSkill = skillPanel.transform.FindChild("unitSkill").gameObject;
				// Resting label positions are read from the prefab once and cached. Resets below
				// then start from fixed values rather than from positions moved by earlier
				// refreshes.
				if(skillNamePos == null)
				{
					skillNamePos = new Vector3[3];
					for(int j = 0; j < 3; j++)
						skillNamePos[j] = unitSkill.transform.FindChild("skill" + (j + 1)).FindChild("name").localPosition;
				}
				// Each of the three slots is reset to "---" with its name nudged by (-61, -11). A
				// slot that receives a skill below is moved back by (61, 11), landing on the
				// cached position.
				for(int i = 0; i < 3; i++)
				{
                    GameObject go = unitSkill.transform.FindChild("skill" + (i + 1)).gameObject;
                    go.transform.FindChild("name").GetComponent<UILabel>().text = "---";
                    go.transform.FindChild("description").GetComponent<UILabel>().text = string.Empty;
                    go.transform.FindChild("name").localPosition = skillNamePos[i] + new Vector3(-61,-11,0);
					yield return 1;
				}
				
				// Only the first three unit skills have slots; any further entries match no case
				// but still take a frame each.
				if(playerCharacter.unitSkills != null && playerCharacter.unitSkills.Count > 0)
				{
					for(int i = 0; i < playerCharacter.unitSkills.Count; i++)
					{
						MUnitSkill skill = playerCharacter.unitSkills[i];
						
						switch(i)
						{
							case 0:
						        GameObject unitSkill1 =unitSkill.transform.FindChild("skill1").gameObject;
						        unitSkill1.transform.FindChild("name").GetComponent<UILabel>().text = skill.name;
						        unitSkill1.transform.FindChild("description").GetComponent<UILabel>().text = skill.description;
                                unitSkill1.transform.FindChild("type").GetComponent<UISprite>().atlas = atlas;
                                unitSkill1.transform.FindChild("type").GetComponent<UISprite>().spriteName = skill.image_resource_name;
                                unitSkill1.transform.FindChild("name").localPosition +=new Vector3(61,11,0);
							break;
							
							case 1:
                                GameObject unitSkill2 = unitSkill.transform.FindChild("skill2").gameObject;
						        unitSkill2.transform.FindChild("name").GetComponent<UILabel>().text = skill.name;
								unitSkill2.transform.FindChild("description").GetComponent<UILabel>().text = skill.description;
                                unitSkill2.transform.FindChild("type").GetComponent<UISprite>().atlas = atlas;
                                unitSkill2.transform.FindChild("type").GetComponent<UISprite>().spriteName = skill.image_resource_name;
                                unitSkill2.transform.FindChild("name").localPosition +=new Vector3(61,11,0);
							break;
							
							case 2:
                                GameObject unitSkill3 = unitSkill.transform.FindChild("skill3").gameObject;
						        unitSkill3.transform.FindChild("name").GetComponent<UILabel>().text = skill.name;
						        unitSkill3.transform.FindChild("description").GetComponent<UILabel>().text = skill.description;
                                unitSkill3.transform.FindChild("type").GetComponent<UISprite>().atlas = atlas;
                                unitSkill3.transform.FindChild("type").GetComponent<UISprite>().spriteName = skill.image_resource_name;
                                unitSkill3.transform.FindChild("name").localPosition +=new Vector3(61,11,0);
							break;
						}
						yield return 1;
					}
				}

				// Each setter clears its slot when given null, so a card without gear does not
				// keep the previous card's items.
				if(playerCharacter.weapon != null)
				{
					SetUnitWeapon(playerCharacter.weapon);
				}
				else
				{
					SetUnitWeapon(null);
				}
				if(playerCharacter.armor != null)
				{
					SetUnitArmor(playerCharacter.armor);
				}
				else
				{
					SetUnitArmor(null);
				}		
				if (playerCharacter.accessory != null)
				{
					SetUnitAccessory(playerCharacter.accessory);	
				}
				else
				{
					SetUnitAccessory(null);	
				}
			}


			// The portrait loads last from the original argument's avatar, not from the hero
			// record swapped in above. The coroutine waits for the load before it ends.
			AssetSprite mAssetSprite = gameObject.AddComponent<AssetSprite>();
			yield return StartCoroutine(
				mAssetSprite.Create(character.avatar_resource_name, 
			                       AssetResourceType.large.ToString(), 
			                       ResourceType.character,  
			                       AssetResourceType.large, 
			                       roleImage));
        }

		/// <summary>
		/// 获得一个属性值的app端变化字符串
		/// </summary>
		/// <returns>The status chaned value string.</returns>
		/// <param name="changedValue">Changed value.</param>
		private string GetStatusChanedValueString(int changedValue)
		{
			// Turns a stat difference into text. INT 120 on a base of 100 passes 20 to the plus
			// format, a difference of -15 passes 15 to the reduce format, and zero gives an empty
			// label.
			if(changedValue > 0)
			{
				return string.Format(LanguageJP.UnitStatusFromEquipment_Plus, changedValue);
			}
			else if(changedValue < 0)
			{
				return string.Format(LanguageJP.UnitStatusFromEquipment_Reduce, -changedValue);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Levels up to 9 only set the name. Above 9 a color string is fetched by level. If none
		/// exists, the method returns without touching the label; otherwise it sets the name and
		/// tints it.
		/// </summary>
		private void SwordSkillnameLable(UILabel namelable, int level)
		{
			if(level<=9)
			{
				namelable.text = playerCharacter.swordSkill.name;
			}
			else
			{
				string temp = MasterData.GetMSwordSkillNguiColor(level);
				if (temp == null)
					return;
				Color color =stringtocolor (temp);
				namelable.text = playerCharacter.swordSkill.name;
				namelable.color = color;
			}
		}
		/// <summary>
		/// Reads the first six characters as RRGGBB hex pairs with full alpha, so "ff8000" gives
		/// (1, 0.502, 0, 1). The string needs at least six characters, or the indexing throws.
		/// </summary>
		private Color stringtocolor(string temp)
		{
			string temp2 = temp[0].ToString() + temp[1].ToString();
			float r =(float) (System.Convert.ToInt32(temp2,16)) / 255f;
			string temp3 = temp[2].ToString() + temp[3].ToString();
			float g = (float)(System.Convert.ToInt32(temp3,16)) / 255f;
			string temp4 = temp[4].ToString() + temp[5].ToString();
			float b = (float)(System.Convert.ToInt32(temp4,16)) / 255f;
			Color clor = new Color(r, g, b, 1);
			
			return clor;
		
		}
		

		
		/// <summary>
		/// Shows the hero's weapon proficiency from sign-in data. With a category id of 0 the
		/// display is cleared. Otherwise the proficiency table is scanned for the entry with the
		/// same category id, and its level, ceiling, icon and master name fill the widgets. If no
		/// entry matches, the labels keep their previous values. The change button's click handler
		/// is set on every call.
		/// </summary>
		private void addWeaponCategory()
		{
			if(PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id != 0)
			{
				HeroCharacter heroMessage = PlayerData.playerSignInResponseData.hero_character;
                foreach (DictionaryEntry i in PlayerData.playerSignInResponseData.player_character_proficiency_hb)
                {
                    PlayerCharacterProficiency playerCharacterProficiency = i.Value as PlayerCharacterProficiency;
                    if (playerCharacterProficiency.m_weapon_category_id == PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id)
                    {
                        familarityLabel.text = playerCharacterProficiency._lv.ToString();
                        // A level equal to its own _max_lv gives the full red circle; otherwise
                        // the fill is _lv / _max_lv, so 3 of 12 gives 0.25.
                        if (playerCharacterProficiency._lv == playerCharacterProficiency._max_lv)
                        {
                            familarityLabel.color = new Color(235f / 255f, 44f / 255f, 102f / 255f);
                            weaponCategoryCircle.fillAmount = 1f;
                            weaponCategoryCircle.spriteName = "05_Unit_skillCircle_red";

                        }
                        else
                        {
                            familarityLabel.color = new Color(1f, 201f / 255f, 0f);
                            weaponCategoryCircle.fillAmount = (float)playerCharacterProficiency._lv / (float)playerCharacterProficiency._max_lv;
                            weaponCategoryCircle.spriteName = "05_Unit_skillCircle_Yellow";

                        }
                        if (playerCharacterProficiency.m_weapon_category_id > 9)
                        {
                            weaponCategory.spriteName = string.Format("skill_compose_{0}", playerCharacterProficiency.m_weapon_category_id);
                        }
                        else
                        {
                            weaponCategory.spriteName = string.Format("skill_compose_0{0}", playerCharacterProficiency.m_weapon_category_id); 
                        }
                        // The category name comes from the master weapon category table, keyed by
                        // the id.
                        weaponCategoryName.text = (MasterData.weaponCategoryHb[playerCharacterProficiency.m_weapon_category_id] as MWeaponCategory).name;
                        break;
                    }
                }
                weaponCategory.gameObject.SetActive(true);
			}
			else
			{
				familarityLabel.text = string.Empty;
                weaponCategory.gameObject.SetActive(false);
				weaponCategoryCircle.fillAmount=0f;
				weaponCategoryCircle.spriteName = "05_Unit_skillCircle_Yellow";
			}
			UIEventListener.Get(weaponCategorChange.gameObject).onClick = OnWeaponCategorChangeClick;
		}
		
		/// <summary>
		/// Opens the category list popup; picking an entry calls OnWeaponCategorChangeCallBack.
		/// </summary>
		public void OnWeaponCategorChangeClick(GameObject go)
		{
			GameObject window = (GameObject)Instantiate(Resources.Load("prefab/UnitCategoryList"));
			window.name = "UnitCategoryList";
			window.transform.localPosition = Vector3.zero;
			window.transform.localScale = Vector3.one;
			window.GetComponent<UnitCategoryList>().callBack = OnWeaponCategorChangeCallBack;
			SceneController.GetInstance().PushInWindowPopup(window, Vector3.zero, Vector3.one, "UnitCategoryList");
		}
		
		/// <summary>
		/// Category chosen in the list, kept between the list callback and the answer to the
		/// confirmation popup.
		/// </summary>
		private PlayerCharacterProficiency SelectedProficiency;
        /// <summary>
        /// Confirm starts a BELChangeWeaponCategoryLogic request for SelectedProficiency, with
        /// WeaponCategorChangeLogicResponseCallBack as its result handler. Any other answer closes
        /// all popups.
        /// </summary>
        public void OnWeaponCategorChangePopUpConfirm(PopupButtonType buttonType)
        {
            if (buttonType == PopupButtonType.ButtonTypeConfirm)
            {
				BELChangeWeaponCategoryLogic weaponCategoryLogic = gameObject.AddComponent<BELChangeWeaponCategoryLogic>();
				weaponCategoryLogic.mWeaponCategoryId = SelectedProficiency.m_weapon_category_id;
				weaponCategoryLogic.functionDel = WeaponCategorChangeLogicResponseCallBack;
				weaponCategoryLogic.launch = true;
			}
            else
            {
                SceneController.GetInstance().CloseAllPopup();
			}
		}
		
		/// <summary>
		/// On success it refreshes the category display, clears the weapon slot, records the
		/// character id in PlayerSceneData and calls updateWeaponCategoryLevel(-1). It then redraws
		/// the sword skill with the new level and closes the popup. On failure nothing here
		/// changes.
		/// </summary>
		public void WeaponCategorChangeLogicResponseCallBack(bool success, object obj)
		{
			if(success)
			{
				addWeaponCategory();
				SetUnitWeapon(null);
				PlayerSceneData.GetInstance().playerChangedItemId = playerCharacter.id;
				playerCharacter.updateWeaponCategoryLevel(-1);
				GameObject swordSkill = skillPanel.transform.FindChild("swordSkill").gameObject;
				if(playerCharacter.swordSkill != null)
				{
					SwordSkillnameLable( swordSkill.transform.FindChild("name").GetComponent<UILabel>(),playerCharacter.weaponCategoryLevel);
					swordSkill.transform.FindChild("description").GetComponent<UILabel>().text = playerCharacter.swordSkill.power.ToString();
				}
				else
				{
					swordSkill.transform.FindChild("name").GetComponent<UILabel>().text = string.Empty;
					swordSkill.transform.FindChild("description").GetComponent<UILabel>().text = string.Empty;
				}
				SceneController.GetInstance().ClosePopup();
			}
		}	
		
		/// <summary>
		/// Picking the category the hero already uses returns early and leaves the list open. Any
		/// other choice closes the list, stores the selection and asks for confirmation.
		/// </summary>
		public void OnWeaponCategorChangeCallBack(PlayerCharacterProficiency proficiencyObject)
		{
			
			if(proficiencyObject.m_weapon_category_id == PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id)
			{
	
				return;
			}

			SceneController.GetInstance().ClosePopup();

            SelectedProficiency = proficiencyObject;
            SceneController.GetInstance().ShowMessagePopup(PopupType.PopupTypeConfirm, LanguageJP.PackageFull_WeaponCategorChange_Title, LanguageJP.PackageFull_WeaponCategorChange_Text, OnWeaponCategorChangePopUpConfirm, null);
		}
		
		/// <summary>
		/// 显示武器
		/// </summary>
		/// <param name="weapon"></param>
		public void SetUnitWeapon(BEEquipment weapon)
		{
			// Replaces the weapon slot. Any existing child named "weapon" is destroyed, and the
			// new ListItem is named "weapon" so the next call finds it. The item is display only,
			// with clicks, selection, the equipped label and the party icon turned off.
			GameObject panel = equipmentPanel.transform.FindChild("weaponPanel").gameObject;
			if(weapon == null)
			{
               //武器不存在时，显示为空
				panel.transform.FindChild("name").GetComponent<UILabel>().text = "---";

				Transform go = panel.transform.FindChild("weapon");
				if(go != null)
				{
					Destroy(go.gameObject);
				}
				weaponBonusButton.SetActive(false);
			}
			else
			{
				panel.transform.FindChild("name").GetComponent<UILabel>().text =weapon.name;
				Transform old = panel.transform.FindChild("weapon");
				if(old != null)
				{
					Destroy(old.gameObject);
				}

				GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				item.name = "weapon";
				item.transform.parent = panel.transform;
				item.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
				item.transform.localPosition = new Vector3(-240, 3, 0);

				ListItem listItem = item.GetComponent<ListItem>();
				listItem.SetItemData(weapon, ItemType.Weapon,SortType.Level);
				listItem.isSelected = false;
				listItem.allowClick = false;
				listItem.lblEquiped.gameObject.SetActive(false);
				listItem.partyIcon.gameObject.SetActive(false);
	
				// The bonus button appears only when the weapon has a bonus or an attached effect.
				// WeaponBonusButtonClicked reads both from playerCharacter.weapon, so it depends
				// on the button staying hidden when no weapon is shown.
				if((weapon.bonus!=null && weapon.bonus.Count > 0) || (weapon.attachedEffect != null && weapon.attachedEffect.Count > 0))
				{
				weaponBonusButton.SetActive(true);
				}
				else
				{
				weaponBonusButton.SetActive(false);
				}
			}
		}

		public void WeaponBonusButtonClicked()
		{
			GameObject weaponBonus = (GameObject)Instantiate(Resources.Load("prefab/WeaponBonusPopup"));
			weaponBonus.name = "WeaponBonusPopup";
			weaponBonus.transform.localPosition = Vector3.zero;
			weaponBonus.transform.localScale = Vector3.one;
			weaponBonus.GetComponent<WeaponBonusPopup>().SetCharaterWeaponBonus(playerCharacter.weapon.bonus, playerCharacter.weapon.attachedEffect,EquipmentType.EquipmentWeapon);
			SceneController.GetInstance().PushInWindowPopup(weaponBonus, Vector3.zero, Vector3.one);
		}

		/// <summary>
		/// Shows the armor's attached effects in the bonus popup, passing null effects when no
		/// armor is equipped.
		/// </summary>
		public void ArmorButtonClicked()
		{
			GameObject weaponBonus = (GameObject)Instantiate(Resources.Load("prefab/WeaponBonusPopup"));
			weaponBonus.name = "ArmorAttachedEffectPopup";
			weaponBonus.transform.localPosition = Vector3.zero;
			weaponBonus.transform.localScale = Vector3.one;
			List<BattleAttachedEffect> attachedEffect =playerCharacter.armor == null?null:playerCharacter.armor.attachedEffect;
			weaponBonus.GetComponent<WeaponBonusPopup>().SetCharaterWeaponBonus(null, attachedEffect,EquipmentType.EquipmentArmor);
			SceneController.GetInstance().PushInWindowPopup(weaponBonus, Vector3.zero, Vector3.one);
		}

		/// <summary>
		/// Same popup as ArmorButtonClicked, filled from the accessory.
		/// </summary>
		public void AccessoryButtonClicked()
		{
			GameObject weaponBonus = (GameObject)Instantiate(Resources.Load("prefab/WeaponBonusPopup"));
			weaponBonus.name = "AccessoryAttachedEffectPopup";
			weaponBonus.transform.localPosition = Vector3.zero;
			weaponBonus.transform.localScale = Vector3.one;
			List<BattleAttachedEffect> attachedEffect = playerCharacter.accessory == null ? null : playerCharacter.accessory.attachedEffect;
			weaponBonus.GetComponent<WeaponBonusPopup>().SetCharaterWeaponBonus(null, attachedEffect,EquipmentType.EquipmentAccessory);
			SceneController.GetInstance().PushInWindowPopup(weaponBonus, Vector3.zero, Vector3.one);
		}

		/// <summary>
		/// 显示铠甲
		/// </summary>
		/// <param name="armor"></param>
		public void SetUnitArmor(BEEquipment armor)
		{
			// Same slot logic as SetUnitWeapon, with the child name "armor". The effect button is
			// shown whenever armor is equipped, without checking its effects.
			GameObject panel = equipmentPanel.transform.FindChild("armorPanel").gameObject;
			if(armor == null)
			{
				panel.transform.FindChild("name").GetComponent<UILabel>().text = "---";

				Transform go = panel.transform.FindChild("armor");
				if(go != null)
				{
					Destroy(go.gameObject);
				}
				armorAttachedButton.SetActive(false);
			}
			else
			{
				panel.transform.FindChild("name").GetComponent<UILabel>().text = armor.name;
				Transform old = panel.transform.FindChild("armor");
				if(old != null)
				{
					Destroy(old.gameObject);
				}
				armorAttachedButton.SetActive(true);

				GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				item.name = "armor";
				item.transform.parent = panel.transform;
				item.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
				item.transform.localPosition = new Vector3(-240, 5, 0);

				ListItem listItem = item.GetComponent<ListItem>();
				listItem.SetItemData(armor, ItemType.Armor,SortType.Level);
				listItem.isSelected = false;
				listItem.allowClick = false;
				listItem.lblEquiped.gameObject.SetActive(false);
				listItem.partyIcon.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 显示饰品
		/// </summary>
		/// <param name="accessory"></param>
		public void SetUnitAccessory(BEEquipment accessory)
		{
			// Same slot logic as SetUnitArmor, with the child name "accessory".
			GameObject panel = equipmentPanel.transform.FindChild("accessoryPanel").gameObject;
			if(accessory == null)
			{
				panel.transform.FindChild("name").GetComponent<UILabel>().text = "---";

				Transform go = panel.transform.FindChild("accessory");
				if(go != null)
				{
					Destroy(go.gameObject);
				}
			    accessoryAttachedButton.SetActive(false);
			}
			else
			{
				panel.transform.FindChild("name").GetComponent<UILabel>().text = accessory.name;
				Transform old = panel.transform.FindChild("accessory");
				if(old != null)
				{
					Destroy(old.gameObject);
				}
				accessoryAttachedButton.SetActive(true);

				GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				item.name = "accessory";
				item.transform.parent = panel.transform;
				item.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
				item.transform.localPosition = new Vector3(-240, 9, 0);

				ListItem listItem = item.GetComponent<ListItem>();
				listItem.SetItemData(accessory, ItemType.Accessory,SortType.Level);
				listItem.isSelected = false;
				listItem.allowClick = false;
				listItem.lblEquiped.gameObject.SetActive(false);
				listItem.partyIcon.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 点击状态按钮的效果
		/// </summary>
		public void StatusBtnClicked()
		{
			// Each tab handler activates its own panel, hides the other three and restyles all
			// four buttons, so exactly one tab looks selected.
			statusPanel.SetActive(true);
			ButtonSelected(statusBtn);
			skillPanel.SetActive(false);
			ButtonUnSelected(skillBtn);
			equipmentPanel.SetActive(false);
			ButtonUnSelected(equipmentBtn);
			profilePanel.SetActive(false);
			ButtonUnSelected(profileBtn);
		}

		/// <summary>
		/// 点击技能按钮的效果
		/// </summary>
		public void SkillBtnClicked()
		{
			skillPanel.SetActive(true);
			ButtonSelected(skillBtn);
			statusPanel.SetActive(false);
			ButtonUnSelected(statusBtn);
			equipmentPanel.SetActive(false);
			ButtonUnSelected(equipmentBtn);
			profilePanel.SetActive(false);
			ButtonUnSelected(profileBtn);
		}

		/// <summary>
		/// 点击装备按钮的效果
		/// </summary>
		public void EquipmentBtnClicked()
		{
			equipmentPanel.SetActive(true);
			ButtonSelected(equipmentBtn);
			statusPanel.SetActive(false);
			ButtonUnSelected(statusBtn);
			skillPanel.SetActive(false);
			ButtonUnSelected(skillBtn);
			profilePanel.SetActive(false);
			ButtonUnSelected(profileBtn);
		}

		/// <summary>
		/// 点击人物介绍按钮的效果
		/// </summary>
		public void ProfileBtnClicked()
		{
			profilePanel.SetActive(true);
			ButtonSelected(profileBtn);
			statusPanel.SetActive(false);
			ButtonUnSelected(statusBtn);
			skillPanel.SetActive(false);
			ButtonUnSelected(skillBtn);
			equipmentPanel.SetActive(false);
			ButtonUnSelected(equipmentBtn);
		}
		/// <summary>
		/// 改变选中按钮的样式
		/// </summary>
		/// <param name="button"></param>
		private void ButtonSelected(GameObject button)
		{
			// Selected tabs use the active background and a yellow title (1, 0.8, 0);
			// ButtonUnSelected restores the plain background and a white title.
			button.GetComponent<UISprite>().spriteName = "detailBtnBg_active";
			Color select = new Color(1, 0.8f, 0f);
			button.transform.FindChild("title").GetComponent<UILabel>().color = select;

		}

		/// <summary>
		/// 改变未选中按钮样式
		/// </summary>
		/// <param name="button"></param>
		private void ButtonUnSelected(GameObject button)
		{
			button.GetComponent<UISprite>().spriteName = "detailBtnBg";
			button.transform.FindChild("title").GetComponent<UILabel>().color = Color.white;
		}
        /// <summary>
        /// 向前预览按钮点击
        /// </summary>
		public void FrontOnClick()
		{
            // Plays the button sound, then runs the same switch as a rightward swipe.
            new CriAtomSourceCreator().CreateSE("SE_010002");
			frontDrag();
		}
        /// <summary>
        /// 下一页按钮点击
        /// </summary>
		public void NextOnClick()
		{
            // Plays the button sound, then runs the same switch as a leftward swipe.
            new CriAtomSourceCreator().CreateSE("SE_010002");
			nextDrag();
		}
		/// <summary>
		/// 是否能进行语音播放
		/// </summary>
		private void VoiceButtonEnable()
		{	
			// Only NPC characters with both a voice resource name and comment numbers get an
			// active voice button; every other case hides it and turns off its collider.
			if (playerCharacter.isNPC)
			{
				if (string.IsNullOrEmpty(playerCharacter.character_voice_resource_name) || 
					string.IsNullOrEmpty(playerCharacter.character_voice_comment_numbers))
				{
					voiceButton.GetComponent<BoxCollider>().enabled = false;
					voiceButton.gameObject.SetActive(false);
				}
				else
				{
					voiceButton.GetComponent<BoxCollider>().enabled = true;
					voiceButton.gameObject.SetActive(true);
				}
			}
			else
			{
				voiceButton.GetComponent<BoxCollider>().enabled = false;
				voiceButton.gameObject.SetActive(false);
			}
			
			
		}
        /// <summary>
        /// 语音播放
        /// </summary>
        /// <param name="button"></param>
		public void VoiceButtonClicked(GameObject button)
		{
			// Comment numbers are separated by "-" and one is picked at random; Range's int upper
			// bound is exclusive, so "01-03-07" can give any of the three. With resource "Abc" and
			// pick "03", the cue sheet is "abc_com_03" and the cue is "VO_Abc_com".
			string[] comments = playerCharacter.character_voice_comment_numbers.Split('-');
			int index = 0;
			if(comments.Length > 1)
			{
				index = UnityEngine.Random.Range(0, comments.Length);
			}
			
			string cueSheetName = playerCharacter.character_voice_resource_name.ToLower() + "_com_" + comments[index];
			string cueName = "VO_" + playerCharacter.character_voice_resource_name + "_com";
			new CriAtomSourceCreator().CreateVoice(cueSheetName, cueName);
		}
	}
}
