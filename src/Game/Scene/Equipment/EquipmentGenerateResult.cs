/*
 * Shows the result popup for a newly produced piece of equipment and, for a weapon, plays a staged
 * reveal. SetResultEquipment builds the result item and five bonus rows and stores
 * producedEquipment, which BeginAnimation reads, so it has to run before this object finishes
 * moving in. When the scene controller reports that move-in, one chain of tweens runs in turn: the
 * background pulse, the result item appearing, the quality stamp, then each bonus row, and finally
 * the buttons fade in and isAnimation is cleared. While isAnimation is true, the OK, back and
 * favorite handlers call SkipAnimation instead of acting. Armor gets a static layout with no
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Api.Model.PlayerSignIn;
using Holoville.HOTween;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.GlobalData;

namespace Game.Scene.Equipment
{
    public class EquipmentGenerateResult : MoveAble
    {
        /// <summary>
        /// Pulsed by the reveal and used as the parent of the spawned effect; SkipAnimation
        /// disables its BoxCollider.
        /// </summary>
        public GameObject weaponBg;
        public GameObject armorBg;
        public GameObject produceButton;
        public GameObject qualityPanel;
        public GameObject favoriteBtn;
        /// <summary>
        /// Created in SetResultEquipment; for a weapon it stays hidden until BackgroundAnimation
        /// shows it.
        /// </summary>
        private GameObject resultItem;

        /// <summary>
        /// Holds five rows for a weapon and stays empty for armor.
        /// </summary>
        private List<GameObject> bonusItemList;
        /// <summary>
        /// Index of the next row BonusAnimation reveals; it starts at 0 and is never reset, so the
        /// sequence runs once per instance.
        /// </summary>
        private int animationIndex;
        private BEEquipment producedEquipment;

        /// <summary>
        /// Set true in SetResultEquipment for a weapon only, and cleared by the last BonusAnimation
        /// step or by SkipAnimation.
        /// </summary>
        private bool isAnimation;

        public void Start()
        {
            // ViewMoveInComplete unsubscribes itself after its first match; OnDestroy removes the
            // handler again in case move-in never completed.
            AddMoveEventHandler();
            GameObject referencePopupGo = this.gameObject;
            // AddMissingComponent reuses an existing component, and routing back through
            // OnOKButtonClicked makes the first back press skip the animation, like OK.
            AndroidPopupBackCheck androidPopupBackCheck = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(referencePopupGo);
            androidPopupBackCheck.EventTriggerDleCallback = OnOKButtonClicked;
        }

        public override void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
        }

        public override void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
        }

        void ViewMoveInComplete(GameObject go)
        {
            // The event is raised for any view that finishes moving in, so views other than this
            // popup are ignored.
            if (go != this.gameObject)
            {
                return;
            }
            
            // Unsubscribing first means a later move-in of this same object cannot restart the
            // sequence.
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            BeginAnimation();

            //装備生成時のリーダーの声再生
            PlayLeaderVoice();
        }

        /// <summary>
        /// 装備生成時のリーダーの声再生
        /// </summary>
        private void PlayLeaderVoice()
        {
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(true);
            List<List<BEPlayerCharacterInfo>> partyInfo = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo, false);
            // partyIndex must be a valid index into the party list or this throws.
            List<BEPlayerCharacterInfo> charaList = partyInfo[playerInfo.partyIndex];

            for (int i = 0; i < charaList.Count; i++)
            {
                BEPlayerCharacterInfo bEPlayerCharacterInfo = charaList[i];
                // Only an NPC leader with a voice name plays; the loop does not break, so every
                // matching entry creates its own voice.
                if (bEPlayerCharacterInfo.partyPosition == PlayerCharacterPosition.Leader &&
                    bEPlayerCharacterInfo.isNPC &&
                    !(string.IsNullOrEmpty(bEPlayerCharacterInfo.character_voice_resource_name)))
                {
                    //キャラクタリソースの音声設定
                    string voiceResourceName = bEPlayerCharacterInfo.character_voice_resource_name.ToLower() + "_com_0001";
                    string cueName = "VO_" + bEPlayerCharacterInfo.character_voice_resource_name + "_com";
                    CriAtomSourceCreator creator = new CriAtomSourceCreator();
                    creator.CreateVoice(voiceResourceName, cueName);
                }
            }
        }

        /// <summary>
        /// 生成時のアニメーションを開始する。
        /// </summary>
        private void BeginAnimation()
        {
            // Armor returns here, so no tween runs and isAnimation stays false.
            if (producedEquipment.type != EquipmentType.EquipmentWeapon)
            {
                return;
            }

            //生成時のアニメーションの開始
            new CriAtomSourceCreator().CreateSE("SE_010049");
            // The effect is parented to weaponBg; its layer is changed in the callback, after it
            // has been instantiated.
            EffectManager.Instance.InstantiateEffect("efyui_3008", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), weaponBg.transform, delegate (GameObject ef)
            {
                //LayerをUIに設定
                BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("effect"));
            });


            // Scales y to 1.1 over 0.2 s, then BackgroundAnimation scales it back over another 0.2
            // s, a 0.4 s pulse in total.
            HOTween.To(weaponBg.transform, 0.2f, new TweenParms()
                .Prop("localScale", new Vector3(1f, 1.1f, 1f))
                .OnComplete(BackgroundAnimation));
        }


        /// <summary>
        /// 背景アニメーションを開始する。
        /// </summary>
        private void BackgroundAnimation()
        {
            resultItem.SetActive(true);
            HOTween.To(weaponBg.transform, 0.2f, new TweenParms()
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                .OnComplete(BackgroundAnimationCompleted));
        }


        /// <summary>
        /// 背景アニメーションが完了すると次のアニメーションを開始する。
        /// </summary>
        private void BackgroundAnimationCompleted()
        {
            // Invoke looks up the method by its string name, so the text must match
            // QualityAnimation exactly.
            Invoke("QualityAnimation", 0.3f);
        }


        /// <summary>
        /// 品質アニメーションを開始する。
        /// </summary>
        private void QualityAnimation()
        {
            // SetResultEquipment starts the panel at scale (5, 5, 0) and alpha 0, so this shrinks
            // it to 1 while it fades in; only the scale tween continues the chain.
            HOTween.To(qualityPanel.transform, 0.3f, new TweenParms()
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                .OnComplete(BonusAnimation)
                .Delay(0.1f));
            HOTween.To(qualityPanel.GetComponent<UISprite>(), 0.3f, new TweenParms()
                .Prop("alpha", 1)
                .Delay(0.1f));
        }


        /// <summary>
        /// Bonusアニメーションを開始する。
        /// </summary>
        private void BonusAnimation()
        {
            // Each row's tween calls back here, so after rows 0 to 4 the sixth call takes this
            // branch and ends the sequence.
            if (animationIndex >= bonusItemList.Count)
            {
                // The favorite button is only faded in under the same flag that made it active in
                // SetResultEquipment.
                if (PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
                {
                    HOTween.To(favoriteBtn.GetComponent<UISprite>(), 0.2f, new TweenParms()
                        .Prop("alpha", 1)
                        .Delay(0.1f));
                }
                HOTween.To(produceButton.GetComponent<UISprite>(), 0.2f, new TweenParms()
                    .Prop("alpha", 1)
                    .Delay(0.1f));

                isAnimation = false;
            }
            else
            {
                GameObject bonusItem = bonusItemList[animationIndex];
                WeaponBonusItem weaponBonusItem = bonusItem.GetComponent<WeaponBonusItem>();
                // Incremented before the tween starts so that the OnComplete call moves on to the
                // next row.
                animationIndex++;

                // Empty rows fade in with no sound and no scale tween; filled rows play a sound
                // and also scale their description to 1.
                if (weaponBonusItem.isNull)
                {
                    HOTween.To(weaponBonusItem.bonusDescription, 0.2f, new TweenParms()
                        .Prop("alpha", 1)
                        .OnComplete(BonusAnimation)
                        .Delay(0.2f));
                }
                else
                {
                    new CriAtomSourceCreator().CreateSE("SE_010050");
                    HOTween.To(weaponBonusItem.bonusDescription, 0.2f, new TweenParms()
                        .Prop("alpha", 1)
                        .Delay(0.2f));
                    HOTween.To(weaponBonusItem.bonusDescription.transform, 0.2f, new TweenParms()
                        .Prop("localScale", new Vector3(1f, 1f, 1f))
                        .OnComplete(BonusAnimation)
                        .Delay(0.2f));
                }
            }
        }


        /// <summary>
        /// アニメーションをスキップする。
        /// </summary>
        public void SkipAnimation()
        {
            // Writes the end values of every tween straight onto the objects rather than through
            // HOTween.
            qualityPanel.transform.localScale = new Vector3(1f, 1f, 1f);
            qualityPanel.GetComponent<UISprite>().alpha = 1;

            for (int i = 0; i < bonusItemList.Count; i++)
            {
                GameObject bonusItem = bonusItemList[i];
                WeaponBonusItem wbi = bonusItem.GetComponent<WeaponBonusItem>();

                wbi.bonusDescription.transform.localScale = new Vector3(1f, 1f, 1f);
                wbi.bonusDescription.alpha = 1;
            }
            // Setting alpha on an inactive favorite button has no visible effect;
            // SetResultEquipment's SetActive still decides whether it shows.
            favoriteBtn.GetComponent<UISprite>().alpha = 1;
            produceButton.GetComponent<UISprite>().alpha = 1;
            weaponBg.GetComponent<BoxCollider>().enabled = false;
            // From here on OK closes the popup and the favorite button toggles the favorite state.
            isAnimation = false;
        }


        /// <summary>
        /// 生成された装備のプロパティ
        /// </summary>
        /// <param name="resultEquipment">生成結果</param>
        public void SetResultEquipment(BEEquipment resultEquipment)
        {
            producedEquipment = resultEquipment;
            bonusItemList = new List<GameObject>();

            //生成結果アイテムの設定
            resultItem = (GameObject)Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
            resultItem.name = "resultItem";

            // Assigning transform.parent keeps the world transform, so scale and position are
            // reset in local space afterwards.
            resultItem.transform.parent = this.gameObject.transform;
            resultItem.transform.localScale = new Vector3(1, 1, 1);
            resultItem.transform.localPosition = new Vector3(10, 240, 0);

            //EquipmentGenerateItemのパネルが存在しなかったらパネル追加する。
            UIPanel targetPanel = resultItem.GetComponent<UIPanel>();
            // Gives the item its own panel so depth 123 can be applied even if the prefab has
            // none.
            if (targetPanel == null)
            {
                targetPanel = resultItem.AddComponent<UIPanel>();
            }
            targetPanel.depth = 123;
            resultItem.GetComponent<BoxCollider>().enabled = false;

            EquipmentGenerateItem generateItem = resultItem.GetComponent<EquipmentGenerateItem>();
            generateItem.isSpecialEffect = true;
            generateItem.changeFlagPosition = true;
            generateItem.SetProduceValue(resultEquipment, true);
            generateItem.SetBackgroundVisible(false);
            generateItem.SetItemSeparatorVisible(false);
            generateItem.ShowNewAnmation(false);

            if (resultEquipment.type == EquipmentType.EquipmentWeapon)
            {
                //生成したものが武器の場合、アニメーションオープン

                //生成したものが武器の場合
                weaponBg.SetActive(true);
                armorBg.SetActive(false);

                resultItem.SetActive(false);
                // The sprite name appends the quality ID: ID 3 gives "sharpText003", and ID 12
                // gives "sharpText0012".
                qualityPanel.transform.FindChild("value").GetComponent<UISprite>().spriteName = "sharpText00" + resultEquipment.quality.ID;
                // These are the start values that QualityAnimation and BonusAnimation tween to
                // their final state.
                qualityPanel.transform.localScale = new Vector3(5, 5, 0);
                qualityPanel.GetComponent<UISprite>().alpha = 0;
                produceButton.GetComponent<UISprite>().alpha = 0;
                favoriteBtn.GetComponent<UISprite>().alpha = 0;

                if (PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
                {
                    favoriteBtn.gameObject.SetActive(true);    
                }
                else
                {
                    favoriteBtn.gameObject.SetActive(false);    
                }

                // Set before move-in so that OK, back or favorite pressed during the reveal skips
                // it.
                isAnimation = true;

                //アニメーションの為、先に各ラベルを設定しておく。
                generateItem.ShowQuality(false);
                generateItem.lblQuality.GetComponent<UISprite>().enabled = false;
                generateItem.lblQuality.transform.localPosition = new Vector3(-145, -55f, 0);
                generateItem.txtQuality.transform.localPosition = new Vector3(308f, 0f, 0);
                //bonusを作る
                for (int i = 0; i < 5; i++)
                {
                    GameObject bonusItem = (GameObject)Instantiate(Resources.Load("prefab/WeaponBonusItem"));
                    bonusItem.name = "weaponBonusItem";

                    bonusItem.transform.parent = this.transform;
                    bonusItem.transform.localScale = new Vector3(1, 1, 1);
                    bonusItem.transform.localPosition = new Vector3(-10, 48 - 40 * i, 0);

                    WeaponBonusItem weaponBonusItem = bonusItem.GetComponent<WeaponBonusItem>();
                    // A null bonus list, or one shorter than the row index, gives that row null
                    // data, which is then shown as an empty row.
                    if (resultEquipment.bonus != null && resultEquipment.bonus.Count > i)
                    {
                        PlayerWeaponBonus playerWeaponBonus = resultEquipment.bonus[i];
                        weaponBonusItem.SetItemData(playerWeaponBonus);
                    }
                    else
                    {
                        weaponBonusItem.SetItemData(null);
                    }

                    bonusItemList.Add(bonusItem);
                    weaponBonusItem.InitLabelForAnimation();
                }
            }
            else
            {
                //生成したものが防具の場合、ボタンの位置を変える
                weaponBg.SetActive(false);
                armorBg.SetActive(true);

                // Moves the button to y = -136.5 for the armor layout.
                produceButton.transform.localPosition = new Vector3(0, -137f + 0.5f, 0);
                resultItem.transform.localPosition = new Vector3(14, 110, 0);
                generateItem.ShowQuality(false);
            }
        }

        /// <summary>
        /// 「お気に入りにする」/「お気に入りを解除する」ボタンクリック時
        /// </summary>
        public void FavoriteBtnClicked()
        {
            // While the reveal is running this button only skips it.
            if (isAnimation)
            {
                SkipAnimation();
            }
            else
            {
                // The request asks for the opposite of the current is_favorite, and its result
                // comes back through OnFavoriteSuccess.
                BELWeaponFavoriteLogic logic = gameObject.AddComponent<BELWeaponFavoriteLogic>();
                logic.player_weapon_id = producedEquipment.id;
                logic.isFavorite = !producedEquipment.is_favorite;
                logic.functionDel = OnFavoriteSuccess;
                logic.launch = true;
            }
        }

        /// <summary>
        /// お気に入り設定 / 解除処理の結果を受け取る
        /// </summary>
        /// <param name='succeed'>取得結果</param>
        /// <param name='obj'>取得結果に付随して返された値</param>
        private void OnFavoriteSuccess(bool succeed, object obj)
        {
            // Removes the request component so the next click can add a fresh one.
            BELWeaponFavoriteLogic logic = gameObject.GetComponent<BELWeaponFavoriteLogic>();
            if (logic != null)
            {
                DestroyObject(logic);
            }

            if (succeed)
            {
                // The local flag flips only on success, and the sprite is switched to match the
                // new state.
                producedEquipment.is_favorite = !producedEquipment.is_favorite;
                favoriteBtn.GetComponent<UISprite>().spriteName = producedEquipment.is_favorite ? "addFavoriteBtn_active" : "addFavoriteBtn";
            }
        }

        /// <summary>
        /// 生成結果画面のOKボタンを押す
        /// </summary>
        public void OnOKButtonClicked()
        {
            //品質アニメーションの再生中
            if (isAnimation)
            {
                SkipAnimation();
                return;
            }

            // 装備生成のチュートリアルを終了する
            if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) && TutorialController.getInstance().currentPage == "0361")
            {
                TutorialInventory.Instance.MoveStep();
            }

            SceneController.GetInstance().ClosePopup(false);
        }

        void OnDestroy()
        {
            //注：ゲーム再起動時のNullレファレンスエラーを回避するためのチェック処理
            //resetModelは再起動時に、GameObject検索で主要なコンポーネントを削除していくのだが、その際に、
            //SceneControllerがNullになる場合がある。（なぜ、検索しても引っかからないのかは不明）
            //ゲーム再起動時にNullになった場合は、画面にGameObjectが残っていないはずなので、下記のRemoveMoveEventHandlerを呼ばずに、処理を抜けてきれいに消しても問題ない。
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            RemoveMoveEventHandler();
        }
    }
}
