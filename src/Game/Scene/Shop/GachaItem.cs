/*
 * Drives one gacha entry on the shop page: it names the images to load, lays out buttons, prices,
 * sold-out marks and a countdown, shows the player's currency, and opens the right confirm popup
 * when a button is pressed. The names from GetGachaSpriteNameList go to an image loader, and
 * LoadCompleteHandler stores the loaded textures in gachaSpriteList. SetGachaImages reads that
 * dictionary and the hidden textures, so it must run after both are set. SetGachaImages also
 * starts the countdown that Update ticks once per second. The click handlers store an index into
 * gachaEntity.gacha_info in choseGachaIndex, and gacha reads it to decide which entry the popup is
 * for.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.Api;
using Game.GlobalData;
using Game.Scene.Tutorial;
using Game.Util;
using Game.Scene.Common;
using Game.Language;
using System.Collections.Generic;
using System;

/// <summary>
/// ガチャの操作を行う
/// </summary>
namespace Game.Scene.Shop
{
    /// <summary>
    /// Only slots 0 and 1 of gachaEntity.gacha_info have buttons, labels and sold-out marks. Any
    /// later entries affect only the all-sold-out count in SetGachaImages and the price labels in
    /// RefreshData.
    /// </summary>
    public class GachaItem : MonoBehaviour
    {
        /*-- inspector public field start --*/
        public GameObject cutUsBtn;                     //切他們按鈕
        /// <summary>
        /// Moved to a different local position for each currency type in the single-entry layout of
        /// SetGachaImages.
        /// </summary>
        public GameObject coinFreeShadow;               //龍石切他們的字陰影(免費)
        /// <summary>
        /// Shows the price of the entry whose execute_count_limit is 1. Its parent holds the whole
        /// first price group, and that parent is shown or hidden depending on whether the first
        /// draw is free.
        /// </summary>
        public UILabel payNum1;                         //價錢1
        /// <summary>
        /// Positioned and shown with soldoutTextTexture when entry 0 is disabled, and also when the
        /// countdown runs out.
        /// </summary>
        public UI2DSprite payNum1SoldOut;               //價錢1->完售
        /// <summary>
        /// Shows the price of the entries whose execute_count_limit is not 1. Its parent is hidden
        /// when there is only one entry.
        /// </summary>
        public UILabel payNum2;                         //價錢2
        public UI2DSprite payNum2SoldOut;               //價錢2->完售
        /// <summary>
        /// Shows the free-draw text when entry 0 is first-free. Otherwise it receives the entry 0
        /// price while hidden.
        /// </summary>
        public UILabel payFree;
        public UILabel payFreeShadow;
        /// <summary>
        /// The number label is a child, and its parent UILabel carries the caption text set in
        /// RefreshData.
        /// </summary>
        public UILabel havingNum;                       //持有數字
        public UILabel havingNumShadow;                 //持有數字陰影
        public UI2DSprite gachaBtnSprite2D1;            //召喚考慮陣容1
        public UI2DSprite gachaBtnSprite2D2;            //召喚考慮陣容2
        public UIPanel gachaPanel;                      //該ガチャ的Panel
        public UI2DSprite gachaTitleSprite2D;           //title圖
        public UILabel hourUILabel;                     //時
        public UILabel minutesUILabel;                  //分
        public UILabel secondUILabel;                   //秒
        /// <summary>
        /// Root of the countdown display. It is hidden when the entity has no end_at.
        /// </summary>
        public GameObject  gachaNovice;                   //倒數計時
        /// <summary>
        /// Index into gacha_info, written by the click handlers and read by gacha. If no entry
        /// matches the button, it keeps its previous value, starting at 0.
        /// </summary>
        private int choseGachaIndex; //玩家選擇要抽哪一個（1抽或者10抽）
        /// <summary>
        /// Seconds left until end_at, set by SetGachaImages and counted down by Update. It can
        /// start at zero or below, and Update then treats the entry as expired on its next frame.
        /// </summary>
        private int timeInterval;               //剩餘總秒數
        /// <summary>
        /// Frame time accumulated since the last whole second. Only one second is taken off per
        /// frame, so any excess carries over to the following frames.
        /// </summary>
        private float deltaTimeTotal = 0.0f;    //DeltaTime累積計算
        /// <summary>
        /// Update does nothing while this is false. It becomes true only when end_at is set, and
        /// false again once the countdown reaches zero.
        /// </summary>
        private bool isUseTime = false;         //是否有使用時間計算
        /// <summary>
        /// Applied to a price label when that entry's original_price is higher than its price.
        /// Nothing here sets the font back.
        /// </summary>
        public UIFont redFont;
        /*-- inspector public field end --*/

        [HideInInspector]
        public Texture gachaMainBgTopTexture;                 //ガチャMainBg上部
        [HideInInspector]
        public Texture gachaMainBgBottomTexture;              //ガチャMainBg下部
        /// <summary>
        /// Texture for the first button, from the "_btn" key.
        /// </summary>
        private Texture gachaBtnTexture1;              //ガチャボタン
        /// <summary>
        /// Texture for the second button, from the "_btn_11" key.
        /// </summary>
        private Texture gachaBtnTexture2;              //ガチャボタン
        /// <summary>
        /// Replaces the normal texture on whichever of the two slots has is_daily_discount equal to
        /// 1.
        /// </summary>
        private Texture gachaDiscountBtnTexture;       //折扣ガチャボタン
        private Texture gachaTitleTexture;             //ガチャタイトル

        /// <summary>
        /// Used for the price descriptions when the type is "coin". Nothing in this class assigns
        /// it, so it has to be set before RefreshData runs.
        /// </summary>
        [HideInInspector]
        public Texture consumptionRegistoneTexture;                 //消耗文字_レアメダル
        /// <summary>
        /// Used for the price descriptions when the type is "friend_point". It must likewise be set
        /// before RefreshData.
        /// </summary>
        [HideInInspector]
        public Texture consumptionScoutpointTexture;                //消耗文字_スカウトポイント
        /// <summary>
        /// Not taken from gachaSpriteList. SetGachaImages reads its width and height, so it must be
        /// assigned before that call.
        /// </summary>
        [HideInInspector]
        public Texture novicegachaCountdownTexture;
        [HideInInspector]
        public Texture novicegachaLimittextTexture;
        /// <summary>
        /// Shown on the sold-out sprites by both SetGachaImages and Update.
        /// </summary>
        [HideInInspector]
        public Texture soldoutTextTexture;
        /// <summary>
        /// Used for the price descriptions when the type is "ticket".
        /// </summary>
        [HideInInspector]
        public Texture consumptionBonusmedal;             //完售

        /// <summary>
        /// RefreshData gives this sprite and the next two the same sprite.
        /// </summary>
        public UI2DSprite payNumDescSprite1;                //価格説明文1
        public UI2DSprite payNumDescSprite2;                //価格説明文2
        public UI2DSprite payFreeDescSprite;                //価格説明文3
        public UI2DSprite novicegachaCountdownSprite2D;           //Novice某計時
        public UI2DSprite novicegachaLimittextSprite2D;           //Novice限時

        /// <summary>
        /// Entry data that every method here reads: type, image_prefix, gacha_info, end_at,
        /// drop_list_path and the consume fields.
        /// </summary>
        public BELGachaEntity gachaEntity;                                                    //ガチャ情報
        /// <summary>
        /// Keyed by the names from GetGachaSpriteNameList. Every lookup in SetGachaImages uses the
        /// indexer, which throws KeyNotFoundException if a key is missing.
        /// </summary>
        public Dictionary<string, Texture> gachaSpriteList;                        //ガチャサプライス

        private static Dictionary<string,int> rb;
        private static Dictionary<string,int> rd;

        /// <summary>
        /// Builds the eight texture names derived from image_prefix. For a prefix p this gives p,
        /// p_bg_top, p_bg_bottom, p_btn, p_btn_11, p_btn_discount, p_title and p_consumption.
        /// </summary>
        public List<string> GetGachaSpriteNameList()
        {
            List<string> gachaSpriteNameList = new List<string>();
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString());
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_bg_top");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_bg_bottom");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_btn");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_btn_11");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_btn_discount");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_title");
            gachaSpriteNameList.Add(gachaEntity.image_prefix.ToString() + "_consumption");
            return gachaSpriteNameList;
        }

        /// <summary>
        /// Applies the loaded textures and lays out the widgets for one or two entries, marks
        /// disabled entries as sold out, then sets up the countdown and the drop-list button.
        /// </summary>
        public void SetGachaImages()
        {
            // Counts disabled entries across all of gacha_info, including any beyond index 1. If
            // every entry is disabled, the countdown is forced to end.
            int soldEndCount = 0;
            gachaMainBgTopTexture = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_bg_top"];
            gachaMainBgBottomTexture = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_bg_bottom"];

            gachaBtnTexture1 = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_btn"];
            gachaBtnTexture2 = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_btn_11"];
            gachaDiscountBtnTexture = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_btn_discount"];
            gachaTitleTexture = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_title"];

            // Each Sprite.Create call uses the full texture rect, a centred pivot and 100 pixels
            // per unit. The `as Texture2D` cast gives null for a texture of any other kind.
            gachaBtnSprite2D1.sprite2D = Sprite.Create(gachaBtnTexture1 as Texture2D, new Rect(0, 0, gachaBtnTexture1.width, gachaBtnTexture1.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
            gachaTitleSprite2D.sprite2D = Sprite.Create(gachaTitleTexture as Texture2D, new Rect(0, 0, gachaTitleTexture.width, gachaTitleTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
            novicegachaCountdownSprite2D.sprite2D = Sprite.Create(novicegachaCountdownTexture as Texture2D, new Rect(0, 0, novicegachaCountdownTexture.width, novicegachaCountdownTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
            novicegachaLimittextSprite2D.sprite2D = Sprite.Create(novicegachaLimittextTexture as Texture2D, new Rect(0, 0, novicegachaLimittextTexture.width, novicegachaLimittextTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
            // Depth 20 keeps the countdown images above the other widgets in the panel.
            novicegachaCountdownSprite2D.depth = 20;
            novicegachaLimittextSprite2D.depth = 20;
            novicegachaCountdownSprite2D.MakePixelPerfect();
            novicegachaLimittextSprite2D.MakePixelPerfect();
            gachaBtnSprite2D1.MakePixelPerfect();
            gachaTitleSprite2D.MakePixelPerfect();

            // Per entry, in order: choose the button texture, colour a discounted price, then
            // enable the slot or mark it sold out. Indices above 1 fall through every branch
            // except the sold-out count.
            for (int i = 0; i < gachaEntity.gacha_info.Count; i++)
            {
                // Slot 0 already got its normal sprite above, and this replaces it with the
                // discount or normal texture again.
                if (gachaEntity.gacha_info[i].is_daily_discount == 1)
                {
                    if (i == 0)
                        gachaBtnSprite2D1.sprite2D = Sprite.Create(gachaDiscountBtnTexture as Texture2D, new Rect(0, 0, gachaDiscountBtnTexture.width, gachaDiscountBtnTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    else if (i == 1)
                        gachaBtnSprite2D2.sprite2D = Sprite.Create(gachaDiscountBtnTexture as Texture2D, new Rect(0, 0, gachaDiscountBtnTexture.width, gachaDiscountBtnTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                }
                else
                {
                    if (i == 0)
                        gachaBtnSprite2D1.sprite2D = Sprite.Create(gachaBtnTexture1 as Texture2D, new Rect(0, 0, gachaBtnTexture1.width, gachaBtnTexture1.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    else if (i == 1)
                        gachaBtnSprite2D2.sprite2D = Sprite.Create(gachaBtnTexture2 as Texture2D, new Rect(0, 0, gachaBtnTexture2.width, gachaBtnTexture2.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                }

                // For example, an original_price of 1500 and a price of 1000 gives that slot's
                // price label the red font.
                if (gachaEntity.gacha_info[i].original_price > gachaEntity.gacha_info[i].price)
                {
                    if(i == 0)
                    {
                        payNum1.bitmapFont = redFont;
                    }
                    else if(i == 1)
                    {
                        payNum2.bitmapFont = redFont;
                    }
                }

                //完売
                if (!gachaEntity.gacha_info[i].is_enable)//gacha_info_1為售完,但gacha_info_2不為售完
                {
                    // A disabled entry gets a grey, unclickable button with the sold-out image
                    // drawn over its price.
                    soldEndCount++;
                    if (i == 0)
                    {
                        // The sold-out mark sits at x -30 when there is a single button, or x -180
                        // when two buttons share the row.
                        if(gachaEntity.gacha_info.Count == 1)
                            payNum1SoldOut.transform.localPosition = new Vector3(-30.0f, -28.0f, 0);
                        else
                            payNum1SoldOut.transform.localPosition = new Vector3(-180.0f, -28.0f, 0);
                        // Turning off the BoxCollider stops clicks, and the 0.7 grey tint shows
                        // the button as disabled.
                        gachaBtnSprite2D1.gameObject.GetComponent<BoxCollider>().enabled = false;
                        gachaBtnSprite2D1.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                        payNum1SoldOut.gameObject.SetActive(true);
                        payNum1SoldOut.sprite2D = Sprite.Create(soldoutTextTexture as Texture2D, new Rect(0, 0, soldoutTextTexture.width, soldoutTextTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                        payNum1SoldOut.depth = 20;
                        payNum1SoldOut.MakePixelPerfect();
                    }
                    else if (i == 1)
                    {
                        gachaBtnSprite2D2.gameObject.GetComponent<BoxCollider>().enabled = false;
                        gachaBtnSprite2D2.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                        payNum2SoldOut.gameObject.SetActive(true);
                        payNum2SoldOut.sprite2D = Sprite.Create(soldoutTextTexture as Texture2D, new Rect(0, 0, soldoutTextTexture.width, soldoutTextTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                        payNum2SoldOut.depth = 20;
                        payNum2SoldOut.MakePixelPerfect();
                    }
                }
                else
                {
                    // Enabled entries get their collider and white tint back, which undoes an
                    // earlier sold-out state if this runs again.
                    if(i == 0)
                    {
                        gachaBtnSprite2D1.gameObject.GetComponent<BoxCollider>().enabled = true;
                        gachaBtnSprite2D1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    }
                    else if( i == 1)
                    {
                        gachaBtnSprite2D2.gameObject.GetComponent<BoxCollider>().enabled = true;
                        gachaBtnSprite2D2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    }
                }
            }
            
            // Two-entry layout shows the second button and price group. Only friend_point and
            // ticket move the holdings label.
            if (gachaEntity.gacha_info.Count > 1)
            {
                gachaBtnSprite2D2.gameObject.SetActive(true);
                payNum2.parent.gameObject.SetActive(true);
                gachaBtnTexture2 = gachaSpriteList[gachaEntity.image_prefix.ToString() + "_btn_11"];
                gachaBtnSprite2D2.MakePixelPerfect();
                if(gachaEntity.type.Equals("friend_point") || gachaEntity.type.Equals("ticket"))
                {
                    havingNum.parent.transform.localPosition = new Vector3(-54.0f, 55.0f, 0.0f);
                    havingNumShadow.parent.transform.localPosition = new Vector3(-54.0f, 55.0f, 0.0f);
                    // These are added to the current position rather than set.
                    havingNum.transform.localPosition += new Vector3(10.0f, 0, 0);
                    havingNumShadow.transform.localPosition += new Vector3(10.0f, 0, 0);

                    // For ticket, the parent position set just above is replaced by x -38.
                    if (gachaEntity.type.Equals("ticket"))
                    {
                        havingNum.parent.transform.localPosition = new Vector3(-38.0f, 55.0f, 0.0f);
                        havingNumShadow.parent.transform.localPosition = new Vector3(-38.0f, 55.0f, 0.0f);
                    }
                }
            }
            else
            {
                // Single-entry layout hides the second slot and moves button 1 and the price group
                // according to the currency type.
                gachaBtnSprite2D2.gameObject.SetActive(false);
                payNum2.parent.gameObject.SetActive(false);
                gachaBtnSprite2D1.transform.gameObject.transform.localPosition = new Vector3(-29.0f, 40.0f, 0.0f);
                havingNum.parent.transform.localPosition = new Vector3(-65.0f, 55.0f, 0.0f);
                havingNumShadow.parent.transform.localPosition = new Vector3(-65.0f, 55.0f, 0.0f);
                if(gachaEntity.type.Equals("friend_point"))
                {
                    payNum1.transform.localPosition = new Vector3(172.0f, 2.0f, 0.0f);
                    payNum1.parent.gameObject.transform.localPosition = new Vector3(-170, -100, 0);
                    payFree.parent.gameObject.transform.localPosition = new Vector3(-170, -100, 0);
                    // When the first draw is not free, the price group moves from x -170 to x -140
                    // and the holdings label to x -62.
                    if (!Convert.ToBoolean(gachaEntity.gacha_info[0].is_first_free))
                    {
                        payNum1.parent.gameObject.transform.localPosition = new Vector3(-140, -100, 0);
                        payFree.parent.gameObject.transform.localPosition = new Vector3(-140, -100, 0);
                        havingNum.parent.transform.localPosition = new Vector3(-62.0f, 55.0f, 0.0f);
                        havingNumShadow.parent.transform.localPosition = new Vector3(-62.0f, 55.0f, 0.0f);
                    }
                    coinFreeShadow.transform.gameObject.transform.localPosition = new Vector3(-54, -100, 0);
                }
                else if (gachaEntity.type.Equals("coin"))
                {
                    payNum1.transform.localPosition = new Vector3(172.0f, 2.0f, 0.0f);
                    payNum1.parent.transform.localPosition = new Vector3(-135, -100, 0);
                    payFree.parent.gameObject.transform.localPosition = new Vector3(-135, -100, 0);

                    coinFreeShadow.transform.gameObject.transform.localPosition = new Vector3(-135, -100, 0);
                }
                else if (gachaEntity.type.Equals("ticket"))
                {
                    havingNum.parent.transform.localPosition = new Vector3(-35.0f, 55.0f, 0.0f);
                    havingNumShadow.parent.transform.localPosition = new Vector3(-35.0f, 55.0f, 0.0f);

                    payFree.transform.parent.localPosition = new Vector3(-140.0f, -102.0f, 0.0f);
                    payNum1.transform.parent.localPosition = new Vector3(-140.0f, -102.0f,0.0f);
                    payNum1.transform.localPosition = new Vector3(210, 2.0f,0f);
                }
            }

            #region 倒數計時
            // Without end_at there is no countdown, and Update stays idle because isUseTime
            // remains false.
            if (gachaEntity.end_at == null)
                gachaNovice.gameObject.SetActive(false);
            else
            {
                gachaNovice.gameObject.SetActive(true);
                int nowTime = TimeStampController.getServerNowTime();
                // Both values are integer seconds from the same clock. With endTime 1000 and
                // nowTime 400, timeInterval is 600. After the first tick Update shows "00" hours
                // and "09" minutes.
                int endTime = Convert.ToInt32(gachaEntity.end_at.ToString());
                // If every entry is sold out, timeInterval becomes 0. Update then takes the expiry
                // branch on its next frame.
                if (gachaEntity.gacha_info.Count == soldEndCount)
                    endTime = TimeStampController.getServerNowTime();
                timeInterval = (endTime - nowTime);
                isUseTime = true;
            }
            #endregion
            #region 切他們按鈕
            // The drop-list button appears only when drop_list_path is non-empty. The ticket type
            // also changes its title.
            if (string.IsNullOrEmpty(gachaEntity.drop_list_path))
            {
                cutUsBtn.SetActive(false);
            }
            else
            {
                cutUsBtn.SetActive(true);
                if (gachaEntity.type == GaChaType.TICKET.ToString())
                {
                    cutUsBtn.transform.FindChild("title").GetComponent<UILabel>().text = LanguageJP.Gacha_CusBtn;
                }
            }
            #endregion
        }

        //timer
        void Update()
        {
            // Stays idle until SetGachaImages starts a countdown, and again after it ends.
            if(!isUseTime)
            {
                return;
            }

            secondUILabel.text = ":";
            // On expiry this branch runs once, because it clears isUseTime. Both buttons are
            // greyed and made unclickable and their shake effects are removed. Sold-out mark 1 is
            // always shown, and mark 2 only when there are two or more entries.
            if(timeInterval <= 0)
            {
                isUseTime = false;
                hourUILabel.text = "00";
				minutesUILabel.text = "00";
				secondUILabel.alpha = 1;
                gachaBtnSprite2D1.gameObject.GetComponent<BoxCollider>().enabled = false;
                gachaBtnSprite2D1.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                var effect1 = gachaBtnSprite2D1.gameObject.GetComponent<LightShakeEffect>();
                if (effect1 != null)
                {
                    effect1.DestroyEffect();
                }
                gachaBtnSprite2D2.gameObject.GetComponent<BoxCollider>().enabled = false;
                gachaBtnSprite2D2.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                var effect2 = gachaBtnSprite2D2.gameObject.GetComponent<LightShakeEffect>();
                if (effect2 != null)
                {
                    effect2.DestroyEffect();
                }

                payNum1SoldOut.gameObject.SetActive(true);
                payNum1SoldOut.sprite2D = Sprite.Create(soldoutTextTexture as Texture2D, new Rect(0, 0, soldoutTextTexture.width, soldoutTextTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                payNum1SoldOut.depth = 20;
                payNum1SoldOut.MakePixelPerfect();

                if (gachaEntity.gacha_info.Count > 1)
                {
                    payNum2SoldOut.gameObject.SetActive(true);
                    payNum2SoldOut.sprite2D = Sprite.Create(soldoutTextTexture as Texture2D, new Rect(0, 0, soldoutTextTexture.width, soldoutTextTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    payNum2SoldOut.depth = 20;
                    payNum2SoldOut.MakePixelPerfect();
                }
                return;
            }

            // Whole seconds are counted by accumulating frame time, not by reading the clock.
            deltaTimeTotal += UnityEngine.Time.deltaTime;

            if (deltaTimeTotal < 1.0f)
            {
                return;
            }
            else
            {
                // Subtracting 1 instead of resetting to zero keeps the fraction. For example, 1.3
                // leaves 0.3 toward the next second.
                deltaTimeTotal -= 1.0f;
                timeInterval--;
                // Seconds are not displayed. For example, a timeInterval of 7265 after the
                // decrement gives 2 hours and (7265 % 3600) / 60 = 1 minute, shown as "02" and
                // "01".
                int DisplayHour = timeInterval / 3600;
                int DisplayMinutes = (timeInterval % 3600) / 60;

                string Hr = DisplayHour.ToString();
                string Min = DisplayMinutes.ToString();

                // Hours are capped at two digits. For example, 360000 seconds is 100 hours and
                // shows "99".
                if (DisplayHour > 99)
                {
                    Hr = "99";
                }
                else if (DisplayHour < 10)
                {
                    Hr = "0" + DisplayHour;
                }

                if (DisplayMinutes > 99)
                {
                    Min = "99";
                }
                else if (DisplayMinutes < 10)
                {
                    Min = "0" + DisplayMinutes;
                }

                hourUILabel.text = Hr;
                minutesUILabel.text = Min;

                // The colon blinks: hidden on odd remaining seconds, shown on even ones.
                if (timeInterval % 2 == 1)
                {
                    secondUILabel.alpha = 0;
                }
                else
                {
                    secondUILabel.alpha = 1;
                }
            }
        }

        //召喚報告
        public void RefreshData()
        {
            // Refreshes the currency caption, the holdings and the price texts for the current
            // type, then the free-draw state and the coin shake effects. For a type outside the
            // three cases, the description sprites are cleared and the caption is empty.
            string fontString = string.Empty;
            Sprite payNumDesc = null;

            switch (gachaEntity.type)
            {
                case "friend_point":    //スカウトポイント
                    payNumDesc = Sprite.Create(consumptionScoutpointTexture as Texture2D, new Rect(0, 0, consumptionScoutpointTexture.width, consumptionScoutpointTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    fontString = LanguageJP.HavingPt;
                    // Friend points are shown comma-separated with a "pt" suffix. For example,
                    // 12345 shows as "12,345pt".
                    havingNum.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.friend_point) + "pt";
                    havingNumShadow.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.friend_point) + "pt";
                    // Repeats the single-entry, not-free shift from SetGachaImages, so the price
                    // group ends at x -140.
                    if (!Convert.ToBoolean(gachaEntity.gacha_info[0].is_first_free) && gachaEntity.gacha_info.Count <= 1)
                    {
                        payNum1.parent.gameObject.transform.localPosition = new Vector3(-140, -100, 0);
                        payFree.parent.gameObject.transform.localPosition = new Vector3(-140, -100, 0);
                    }
                    if (Convert.ToBoolean(gachaEntity.gacha_info[0].is_first_free))
                    {
                        payFree.text = LanguageJP.Gacha_payfree;
                        payFreeShadow.text = LanguageJP.Gacha_payfree;
                    }
                    break;
                case "coin":            //ドラジュエル
                    payNumDesc = Sprite.Create(consumptionRegistoneTexture as Texture2D, new Rect(0, 0, consumptionRegistoneTexture.width, consumptionRegistoneTexture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    fontString = LanguageJP.HavingCoin;
                    havingNum.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.coin);
                    havingNumShadow.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.coin);
                    // For coin, the holdings texts are filled but their parents are hidden, so no
                    // balance is shown.
                    havingNum.parent.gameObject.SetActive(false);
                    havingNumShadow.parent.gameObject.SetActive(false);
                    break;
                case "ticket":          //ボーナスメダル
                    payNumDesc = Sprite.Create(consumptionBonusmedal as Texture2D, new Rect(0, 0, consumptionBonusmedal.width, consumptionBonusmedal.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight);
                    // The ticket caption inserts consume_name into the HavingTicket format. The
                    // count comes from the player's tickets for consume_id.
                    fontString = string.Format(LanguageJP.HavingTicket, gachaEntity.consume_name);
                    havingNum.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.GetTicket(gachaEntity.consume_id)) + LanguageJP.Gacha_ticketUnit;
                    havingNumShadow.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.GetTicket(gachaEntity.consume_id)) + LanguageJP.Gacha_ticketUnit;
                    break;
            }
            payFreeDescSprite.sprite2D = payNumDesc;
            payNumDescSprite1.sprite2D = payNumDesc;
            payNumDescSprite2.sprite2D = payNumDesc;

            payFreeDescSprite.MakePixelPerfect();
            payNumDescSprite1.MakePixelPerfect();
            payNumDescSprite2.MakePixelPerfect();

            // The caption goes on the parent label, and the number stays on the child label.
            havingNum.parent.GetComponent<UILabel>().text = fontString;
            havingNumShadow.parent.GetComponent<UILabel>().text = fontString;

            // A free first draw shows the free label in place of price group 1. Otherwise the free
            // label is hidden but still gets the entry 0 price.
            if (Convert.ToBoolean(gachaEntity.gacha_info[0].is_first_free))
            {
                payFree.gameObject.SetActive(true);
                payFreeShadow.gameObject.SetActive(true);
                payNum1.parent.gameObject.SetActive(false);
            }
            else
            {
                payFree.gameObject.SetActive(false);
                payFreeShadow.gameObject.SetActive(false);
                payNum1.parent.gameObject.SetActive(true);

                payFree.text = TextFormatter.CommaSeperatedNumberFromInt(gachaEntity.gacha_info[0].price);
                payFreeShadow.text = TextFormatter.CommaSeperatedNumberFromInt(gachaEntity.gacha_info[0].price);
            }

            // An entry with execute_count_limit 1 writes payNum1, and every other entry writes
            // payNum2. If both entries have limit 1, the later one overwrites payNum1 and payNum2
            // keeps its old text.
            for (int i = 0; i < gachaEntity.gacha_info.Count; i++)
            {
                if (gachaEntity.gacha_info[i].execute_count_limit == 1)
                {
                    payNum1.text = TextFormatter.CommaSeperatedNumberFromInt(gachaEntity.gacha_info[i].price);
                }
                else
                {
                    payNum2.text = TextFormatter.CommaSeperatedNumberFromInt(gachaEntity.gacha_info[i].price);
                }
            }

            // Players in the tutorial get no shake effects.
            if (!TutorialController.getInstance().isTutorialPlayer())
            {
                for (int i = 0; i < gachaEntity.gacha_info.Count; i++)
                {
                    // Coin buttons get a LightShakeEffect, added only if the button does not have
                    // one yet, so repeated refreshes don't stack them.
                    if (gachaEntity.type.Equals("coin"))
                    {
                        if (i == 0)
                        {
                            var effect = gachaBtnSprite2D1.gameObject.GetComponent<LightShakeEffect>();
                            if (effect == null)
                            {
                                var component = gachaBtnSprite2D1.gameObject.AddComponent<LightShakeEffect>();
                                component.Init(0.04f, LightShakeEffect.AnimType.X, -0.0001f, 0.5f);
                            }
                        }
                        else if (i == 1)
                        {
                            var effect = gachaBtnSprite2D2.gameObject.GetComponent<LightShakeEffect>();
                            if (effect == null)
                            {
                                var component = gachaBtnSprite2D2.gameObject.AddComponent<LightShakeEffect>();
                                component.Init(0.04f, LightShakeEffect.AnimType.X, -0.0001f, 0.5f);
                            }
                        }
                    }
                    // This runs after the add above, so a disabled coin slot has DestroyEffect
                    // called on the effect it may just have received.
                    if (!gachaEntity.gacha_info[i].is_enable)
                    {
                        if (i == 0)
                        {
                            var effect = gachaBtnSprite2D1.gameObject.GetComponent<LightShakeEffect>();
                            if (effect != null)
                            {
                                effect.DestroyEffect();
                            }
                        }
                        else if (i == 1)
                        {
                            var effect = gachaBtnSprite2D2.gameObject.GetComponent<LightShakeEffect>();
                            if (effect != null)
                            {
                                effect.DestroyEffect();
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// ガチャボタン1を押した時
        /// </summary>
        public void GachaBtn1Clicked()
        {
            // Button 1 picks the first entry with execute_count_limit 1.
            for (int i = 0; i < gachaEntity.gacha_info.Count; i++)
            {
                if (gachaEntity.gacha_info[i].execute_count_limit == 1)
                {
                    choseGachaIndex = i;
                    break;
                }
            }
            gacha();
        }

        /// <summary>
        /// ガチャボタン2を押した時
        /// </summary>
        public void GachaBtn2Clicked()
        {
            // Button 2 picks the first entry with execute_count_limit above 1.
            for (int i = 0; i < gachaEntity.gacha_info.Count; i++)
            {
                if (gachaEntity.gacha_info[i].execute_count_limit > 1)
                {
                    choseGachaIndex = i;
                    break;
                }
            }
            gacha();
        }

        /// <summary>
        /// Blocks the draw and shows the full-box popup when character count + 1 is at least the
        /// inventory total. For example, 49 characters with a total of 50 gives 50 &gt;= 50, so it
        /// is blocked, while 48 characters is allowed.
        /// </summary>
        private bool GetGachaEnbaled()
        {
            bool isEnabled = true;
            if (BEPlayerInfoManager.GetCharactersList().Count + 1 >= (BEInventoryManager.GetNPCCharacterInventoryCount())._total_amount)
            {
                isEnabled = false;
                ShowGachaDisabledPopup();
            }
            return isEnabled;
        }

        /// <summary>
        /// Builds the package-full popup from its prefab, sets it to the character type and pushes
        /// it as a window popup.
        /// </summary>
        private void ShowGachaDisabledPopup()
        {
            //prefabを生成
            GameObject popup = (GameObject)Instantiate(Resources.Load("prefab/PackageFullPopUp"));
            popup.name = "packageFull";
            PackageFull package = popup.GetComponent<PackageFull>();
            package.setType(PackageType.Character);
            SceneController.GetInstance().PushInWindowPopup(popup, Vector3.zero, Vector3.one, null, false);
        }

        /// <summary>
        /// ガチャを実行する
        /// </summary>
        private void gacha()
        {
            // Checks run in this order: character capacity first (with its own popup), then
            // whether GachaPage is disabled. Only then are open popups closed and the confirm
            // popup opened.
            if (!GetGachaEnbaled())
            {
                return;
            }

            GachaPage gachaPage = FindObjectOfType(typeof(GachaPage)) as GachaPage;
            if (gachaPage.isDisable)
            {
                return;
            }

            //先に抽選ボタンの表示を消す
            SceneController.GetInstance().CloseAllPopup();

            if (gachaEntity != null)
            {
                switch (gachaEntity.type)
                {
                    case GaChaType.FRIEDN_POINT:
                        // The draw is allowed if the price is within the balance or the entry is
                        // first-free. For example, a price of 300 against 250 friend points with
                        // no free draw opens the failed popup.
                        if (gachaEntity.gacha_info[choseGachaIndex].price <= PlayerData.playerSignInResponseData.player.friend_point
                            || Convert.ToBoolean(gachaEntity.gacha_info[choseGachaIndex].is_first_free))
                        {
                            //pougnd comfirm
                            GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/CommonGachaConfirmPopup"));
                            gpopup.name = "gachaConfirm";
                            gpopup.transform.localPosition = new Vector3(0, 0, 0);
                            gpopup.transform.localScale = new Vector3(1, 1, 1);
                            SingleGachaConfirmPopup gachaConfirm = gpopup.GetComponent<SingleGachaConfirmPopup>();
                            gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                            SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                        }
                        else
                        {
                            //pougnd comfirmTicketFail
                            GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/CommonGachaFailedConfirmPopup"));
                            gpopup.name = "gachaConfirm";
                            gpopup.transform.localPosition = new Vector3(0, 0, 0);
                            gpopup.transform.localScale = new Vector3(1, 1, 1);
                            SingleGachaFailedConfirmPopup gachaConfirm = gpopup.GetComponent<SingleGachaFailedConfirmPopup>();
                            gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                            SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                        }
                        break;
                    // Coin draws use the Rare confirm and failed prefabs. Friend-point and ticket
                    // draws share the Common ones.
                    case GaChaType.COIN:
                        {
                            if (gachaEntity.gacha_info[choseGachaIndex].price <= PlayerData.playerSignInResponseData.player.coin
                                || Convert.ToBoolean(gachaEntity.gacha_info[choseGachaIndex].is_first_free))
                            {
                                BEPlayerInfo user = BEPlayerInfoManager.GetPlayerInfo(false);

                                //pougnd comfirm
                                GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/RareGachaConfirmPopup"));
                                gpopup.name = "gachaConfirm";
                                gpopup.transform.localPosition = new Vector3(0, 0, 0);
                                gpopup.transform.localScale = new Vector3(1, 1, 1);
                                RareGachaConfirmPopup gachaConfirm = gpopup.GetComponent<RareGachaConfirmPopup>();
                                gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                                SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                            }
                            else
                            {
                                //pougnd comfirmTicketFail
                                GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/RareGachaFailedConfirmPopup"));
                                gpopup.name = "gachaConfirm";
                                gpopup.transform.localPosition = new Vector3(0, 0, 0);
                                gpopup.transform.localScale = new Vector3(1, 1, 1);
                                RareGachaFailedConfirmPopup gachaConfirm = gpopup.GetComponent<RareGachaFailedConfirmPopup>();
                                gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                                SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                            }
                        }
                        break;
                    case GaChaType.TICKET:
                        // The ticket balance is the player's count for consume_id, the same value
                        // RefreshData displays.
                        if (gachaEntity.gacha_info[choseGachaIndex].price <= PlayerData.playerSignInResponseData.player.GetTicket(gachaEntity.consume_id)
                            || Convert.ToBoolean(gachaEntity.gacha_info[choseGachaIndex].is_first_free))
                        {
                            //pougnd comfirm
                            GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/CommonGachaConfirmPopup"));
                            gpopup.name = "gachaConfirm";
                            gpopup.transform.localPosition = new Vector3(0, 0, 0);
                            gpopup.transform.localScale = new Vector3(1, 1, 1);
                            SingleGachaConfirmPopup gachaConfirm = gpopup.GetComponent<SingleGachaConfirmPopup>();
                            gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                            SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                        }
                        else
                        {
                            //pougnd comfirmTicketFail
                            GameObject gpopup = (GameObject)Instantiate(Resources.Load("prefab/CommonGachaFailedConfirmPopup"));
                            gpopup.name = "gachaConfirm";
                            gpopup.transform.localPosition = new Vector3(0, 0, 0);
                            gpopup.transform.localScale = new Vector3(1, 1, 1);
                            SingleGachaFailedConfirmPopup gachaConfirm = gpopup.GetComponent<SingleGachaFailedConfirmPopup>();
                            gachaConfirm.SetGacha(gachaEntity, choseGachaIndex);
                            SceneController.GetInstance().PushInWindowPopup(gpopup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
                        }
                        break;
                    default:
                        // Types other than the three known constants open no popup and only log an
                        // error.
                        MyDebug.LogError("gachaList type is error");
                        break;
                }
            }
        }
        /// <summary>
        /// Opens a web view at the web view base URL plus "/" plus drop_list_path. Ticket entries
        /// get the Gacha_CusBtn title, and other types get the web gacha title.
        /// </summary>
        public void CutUsBtnClicked()
        {
            if (gachaEntity != null && !string.IsNullOrEmpty(gachaEntity.drop_list_path))
            {
                BELGachaEntity gach = gachaEntity;
                GameObject gachaRatePopup = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));
                gachaRatePopup.GetComponent<Game.Scene.Common.WebViewPresenterScript>().requestUrl = Game.Api.WebViewLinks.getWebViewBaseUrl() + "/" + gach.drop_list_path;

                if (gach.type == GaChaType.TICKET.ToString())
                {
                    gachaRatePopup.GetComponent<Game.Scene.Common.WebViewPresenterScript>().setTitleActive(LanguageJP.Gacha_CusBtn);
                }
                else
                {
                    gachaRatePopup.GetComponent<Game.Scene.Common.WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_GACHA_FORMATE_TITLE);
                }
                SceneController.GetInstance().PushInWindowPopupAtLayer(gachaRatePopup, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 1.0f, 1.0f), null, false);

            }
        }

        /// <summary>
        /// Handles a finished image load and expects a GachaPage on the parent object. It
        /// unsubscribes itself first, so later completions from the same loader no longer reach it.
        /// </summary>
        public void LoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
        {
            GachaPage gachaPage = this.transform.parent.gameObject.GetComponent<GachaPage>();

            loader.sendLoadComplete -= new ImageDataLoader.SendLoadComplete(LoadCompleteHandler);

            gachaSpriteList = spriteList;

            // Scroll views whose entity has the same image_prefix share this dictionary and get no
            // separate copy.
            for (int i = 0; i < gachaPage.gachaItemScrollViewList.Count; ++i)
            {
                GachaItemScrollView gachaItemScrollView = gachaPage.gachaItemScrollViewList[i].GetComponent<GachaItemScrollView>();
                if (gachaEntity.image_prefix.ToString().Equals(gachaItemScrollView.gachaEntity.image_prefix.ToString()))
                {
                    gachaItemScrollView.gachaSpriteList = spriteList;
                }
            }
            
            // Reports progress to the page only after the textures have been stored here and
            // passed to the matching scroll views.
            gachaPage.LoadCompleteProgress();
        }
    }
}
