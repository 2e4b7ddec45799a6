/*
 * Drives one ball in the on-screen battle order. It shows an element-coloured base for a friend or
 * enemy, the character portrait, skill tags, a combo glow and a destroy marker, and hands all
 * motion to a BattleOrderBallAnimation on the same object. Init must run first, since it fetches
 * the animation component that MoveTo, FadeTo, ShowIn and the rest call into.
 * CreateBattleIconAndInsert sends an icon flying into the ball; its completion handler places the
 * portrait through InsertBattleIcon and raises sendInsertBattleOrderIconComplete. MoveTo raises
 * sendMoveToComplete when its animation ends, unless the ball is FullAndDead or FullAndDrop.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

/**
  * @class BattleOrderBall
  * @brief 丸発動アイコン类
  */
public class BattleOrderBall : MonoBehaviour
{
    /**
      * @enum BattleOrderBallStatus
      */
    public BattleOrderBallStatus battleOrderBallStatus;
    /**
      * @brief _index
      */
    private int _index;
    public Vector3 moveToPosition;
    public float fadeToAlpha;
    public Tweener alphaTweener;
    public Tweener positionTweener;
    public BattlePlayer battlePlayer;
    public BattleOrderIcon battleOrderIcon;
	/*
     * 是否已经播放行动动画
     */
    public bool hasAction;
    /// <summary>
    /// Copied from the player's elementalID in ShiftSet; 1, 2 and 3 select the red, green and blue
    /// parts in this class.
    /// </summary>
    public int elementalID = 0;

    /// <summary>
    /// Fetched in Init; every motion method dereferences it, so calling them before Init throws.
    /// </summary>
    private BattleOrderBallAnimation battleOrderBallAnimation;

    /// <summary>
    /// Icon created by CreateBattleIconAndInsert; Destroy unsubscribes from it and destroys it if
    /// it still exists.
    /// </summary>
    private GameObject battleOrderIconGameObject;

    public GameObject empty;
    public GameObject baseRed;
    public GameObject baseBlue;    
    public GameObject baseGreen;
    public GameObject enemyRed;
    public GameObject enemyBlue;
    public GameObject enemyGreen;
    public GameObject characterPicture;
    public GameObject glowRed;
    public GameObject glowBlue;
    public GameObject glowGreen;
    public GameObject destroy;
    public GameObject combo;
    /// <summary>
    /// 帯剣技タグ 
    /// </summary>
    public GameObject swordSkill;
    /// <summary>
    /// 帯継タグ 
    /// </summary>
    public GameObject unitSkill;

    public GameObject container;

    public GameObject swordSkillEffect;
    public GameObject unitSkillEffect;
    public UILabel indexLabel;

    /// <summary>
    /// Filled by Init only when the ball is not Big.
    /// </summary>
    private GameObject[] parts = null;

    public delegate void VoidDelegate(BattleOrderBall battleOrderBall);

    /// <summary>
    /// Raised once the flying icon lands, whether it was placed or discarded.
    /// </summary>
    public event VoidDelegate sendInsertBattleOrderIconComplete;

    public event VoidDelegate sendMoveToComplete;

	/*
	* 是否扩大了
	*/
	public BattleOrderBallSize battleOrderBallSize = BattleOrderBallSize.Normal;
    
    /**
     * @function Init
     * @brief 初始化
     * @return void
     */
    public void Init()
    {
        // The label is optional here and is hidden; the index setter, by contrast, writes to it
        // without a check.
        if (indexLabel!=null) {
            indexLabel.enabled = false; 
        }
        battleOrderBallAnimation = gameObject.GetComponent<BattleOrderBallAnimation>();
        if (battleOrderBallSize != BattleOrderBallSize.Big)
        { 
			parts = new GameObject[15];
            parts[0] = empty;
            parts[1] = combo;
            parts[4] = destroy;
            //滅ぼせマーク 帯剣技
            parts[2] = swordSkill;
            //滅ぼせマーク 帯継
            parts[3] = unitSkill;
            parts[0] = empty;
        }
    }

    /**
     * @function ClearBattleIcon
     * @brief 丸上アイコンクリア
     * @return void
     */
    public void ClearBattleIcon()
    {
        if (battlePlayer !=null)
        {
            // A friend ball is fully unbound and shown empty. An enemy ball keeps its player and
            // only resets that player's action state for the next round.
            if (battlePlayer.playerType == PlayerType.Friend)
            {
                battleOrderBallStatus = BattleOrderBallStatus.Empty;

                // Both links are cut, so the player no longer points at this ball and the ball no
                // longer points at the player.
                battlePlayer.battleOrderBall = null;
                battlePlayer = null;
                DisableAll();
                empty.SetActive(true);
                
            }else
            {
				//プレーヤー以外クリア相関情報
                battlePlayer.actorBehavior = null;
                battlePlayer.battleCheckUseSkillObject = null;
                battlePlayer.hasCreateAction = false;
            }
        }

		//fix ball size

		battleOrderBallSize = BattleOrderBallSize.Normal;
        hasAction = false;
        // Going through the IsCombo setter schedules ShiftCombo one second later, so the combo
        // mark and glow turn off after a delay.
        IsCombo = false;
    }


	
	/**
	 * @function CreateBattleIconAndInsert
	 * @brief バトルアイコン作成＆丸上挿入アニメ作成
     * @return void
     */
    public void CreateBattleIconAndInsert()
    {
        // The factory is added as a temporary component and removed again once the icon exists.
        BattleOrderIconGameObjectFactory battleOrderIconGameObjectFactory = gameObject.AddComponent<BattleOrderIconGameObjectFactory>();
        battleOrderIconGameObject = battleOrderIconGameObjectFactory.Create(this, gameObject.transform.parent);
        // The handler unsubscribes itself, so each insert fires it at most once.
        battleOrderIconGameObject.GetComponent<BattleOrderIcon>().insertToComplete += InsertToCompleteHandler;

        // Friends and enemies differ only in the sound and the curve used for the flight.
        if (battlePlayer.playerType == PlayerType.Friend)
        {
            new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_011015");
            battleOrderIconGameObject.GetComponent<BattleOrderIcon>().InsertToCurve(gameObject,battlePlayer);
        }
        else
        {
            new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_011013");
            battleOrderIconGameObject.GetComponent<BattleOrderIcon>().InsertToCurveStronger(gameObject, battlePlayer);
        }
            
        UnityEngine.Object.Destroy(battleOrderIconGameObjectFactory);
    }

	/**
      * @property int index
      * @brief index属性
      */
    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            // The label shows the one-based position: index 0 becomes 0 + 1 = 1 before the string
            // concatenation, displaying "1".
            indexLabel.text = _index + 1 + string.Empty;
        }
    }

    private void InsertToCompleteHandler(GameObject go, GameObject target, BattlePlayer battlePlayer)
    {
        go.GetComponent<BattleOrderIcon>().insertToComplete -= InsertToCompleteHandler;

        battleOrderIcon = go.GetComponent<BattleOrderIcon>();

        // If the ball became FullAndDead while the icon was flying, the icon is destroyed instead
        // of inserted; the event below fires in both cases.
        if (battleOrderBallStatus != BattleOrderBallStatus.FullAndDead)
        {
            InsertBattleIcon(battleOrderIcon, battlePlayer);
        }else
        {
            if (battleOrderIcon != null)
            {
                Destroy(battleOrderIcon.gameObject);
                Destroy(battleOrderIcon);
            }            
        }

        if (sendInsertBattleOrderIconComplete != null)
        {
            sendInsertBattleOrderIconComplete(this);
        }
    }

 	/**
     * @function InsertBattleIcon
     * @brief バトルアイコン挿入
     * @return void
     */
    /// <summary>
    /// バトルアイコン挿入
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="battlePlayer"></param>
    public void InsertBattleIcon(BattleOrderIcon icon, BattlePlayer battlePlayer)
    {
        
        // For friends, a non-normal action plays a sword-skill or other-skill sound. A missing
        // skill object on an existing actor behaviour throws, while a missing actor behaviour is
        // only logged.
        if (battlePlayer.playerType == PlayerType.Friend)
        {
            if (battlePlayer.actorBehavior != null)
            {
                if (battlePlayer.actorBehavior.battleCheckUseSkillObject != null)
                {

                    if (battlePlayer.actorBehavior.battleCheckUseSkillObject.typeName != "NormalAttackBattlePlayerActorBehavior")
                    {
                        //再生勇気歌う 滅ぼせ丸1
                        if ((string)battlePlayer.actorBehavior.battleCheckUseSkillObject.typeName == "SwordSkillBattlePlayerActorBehavior")
                        {
                            new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_011019");
                        }
                        else
                        {
                            new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_011020");
                        }

                    }
                    
                }else
                {
                    throw new UnityException("battlePlayer.actorBehavior.battleCheckUseSkillObject  is null   "+ battlePlayer);
                }
 
            }
            else
            {
                MyDebug.Log("battlePlayer.actorBehavior == null");
            }
           
        }

        // The portrait comes from the flying icon's "round" sprite when there is an icon.
        // Otherwise it is loaded from the asset pool, using the avatar name on the player's
        // SpineAsset.
        Sprite sprite = null;
        if (icon != null)
        {
            new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_011014");

            // Unity's Object.Destroy is deferred to the end of the frame, so the icon's child can
            // still be read below.
            GameObject.Destroy(icon.gameObject);

            UI2DSprite uI2DSprite = ((UI2DSprite)icon.transform.FindChild("round").GetComponent<UI2DSprite>());

            sprite = uI2DSprite.sprite2D;

            UnityEngine.Object.Destroy(icon);

        }
        else {
            string roleIconTextureResourcesName = battlePlayer.gameObject.GetComponent<SpineAsset>().avatarResourceName;
            var avatarAssetBundle = AssetPool.Get(ResourceType.character , roleIconTextureResourcesName);
            var texture = avatarAssetBundle.LoadAsync(AssetResourceType.order.ToString(), typeof(Texture2D)).asset as Texture2D;
            // The sprite spans the whole texture, with a centred pivot at 100 pixels per unit.
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);

        }

        // ShiftSet starts with DisableAll, so the skill effects below are enabled after it rather
        // than before.
        ShiftSet();

		// This reads the player's own battleCheckUseSkillObject, whereas the sound choice above
		// reads the one on actorBehavior.
		if (battlePlayer.battleCheckUseSkillObject != null) {
			if (battlePlayer.battleCheckUseSkillObject.typeName != "NormalAttackBattlePlayerActorBehavior") {
				if (battlePlayer.battleCheckUseSkillObject.typeName == "SwordSkillBattlePlayerActorBehavior") {
					swordSkillEffect.SetActive(true);
				} else {
					unitSkillEffect.SetActive(true);
				}
			}
		}
		addRoleImage (sprite);
    }

    private void addRoleImage(Sprite sprite)
    {
        SetDepth();
        characterPicture.GetComponent<UI2DSprite>().sprite2D = sprite;
        
    }

	/**
     * @function SetDepth
     * @brief Depth
     * @return void
     */
    public void SetDepth()
    {
        // Each later slot is drawn 50 higher. For index 2, the bases get 150, the portrait 160 on
        // top and the glows 140 beneath.
        int num = (index + 1) * 50;
        baseRed.GetComponent<UISprite>().depth = num;
        baseGreen.GetComponent<UISprite>().depth = num;
        baseBlue.GetComponent<UISprite>().depth = num;

        enemyRed.GetComponent<UISprite>().depth = num;
        enemyGreen.GetComponent<UISprite>().depth = num;
        enemyBlue.GetComponent<UISprite>().depth = num;

        characterPicture.GetComponent<UI2DSprite>().depth = num + 10;

        glowRed.GetComponent<UISprite>().depth = num - 10;
        glowGreen.GetComponent<UISprite>().depth = num - 10;
        glowBlue.GetComponent<UISprite>().depth = num - 10;
    }


	/**
	 * @function ShiftCombo  コンボ演出
	 * @brief コンボ演出
     * @return void
     */
    private void ShiftCombo()
    {
        // Called by name through Invoke from the IsCombo setter; an elementalID outside 1 to 3
        // shows the combo mark with no glow.
        combo.SetActive(IsCombo);

        if (battlePlayer != null)
        {
            if (battlePlayer.battlePropertyObject.elementalID == 1)
            {
                glowRed.SetActive(IsCombo);
            }
            else if (battlePlayer.battlePropertyObject.elementalID == 2)
            {
                glowGreen.SetActive(IsCombo);
            }
            else if (battlePlayer.battlePropertyObject.elementalID == 3)
            {
                glowBlue.SetActive(IsCombo);
            }
        }
    }
	 
	/**
     * @function ShiftSet
     * @brief PlayerOr Enemy
	 * PlayerOr Enemy
     * @return void
     */
    private void ShiftSet()
    {
        // The empty mark set by ShiftEmpty stays on. An elementalID outside 1 to 3, or a type
        // other than Friend or Enemy, adds no base, and only the portrait is added.
        ShiftEmpty();
        if (battlePlayer != null)
        {
            elementalID = battlePlayer.battlePropertyObject.elementalID;

            if(battlePlayer.playerType == PlayerType.Friend)
            {
                if (battlePlayer.battlePropertyObject.elementalID == 1)
                {
                    baseRed.SetActive(true);
                }
                else if (battlePlayer.battlePropertyObject.elementalID == 2)
                {
                    baseGreen.SetActive(true);
                }
                else if (battlePlayer.battlePropertyObject.elementalID == 3)
                {
                    baseBlue.SetActive(true);
                }
            }
            else if (battlePlayer.playerType == PlayerType.Enemy)
            {
                if (battlePlayer.battlePropertyObject.elementalID == 1)
                {
                    enemyRed.SetActive(true);
                }
                else if (battlePlayer.battlePropertyObject.elementalID == 2)
                {
                    enemyGreen.SetActive(true);
                }
                else if (battlePlayer.battlePropertyObject.elementalID == 3)
                {
                    enemyBlue.SetActive(true);
                }
            }

            characterPicture.SetActive(true);
        }
    }
  
    private void ShiftEmpty()
    {
        DisableAll();
        empty.SetActive(true);
    }

	/**
     * @function DisableAll
     * @brief 全ての非アクティブオブジェクト
     * @return void
     */
    private void DisableAll()
    {
        // Only direct children of the ball and of container are switched off; deeper objects keep
        // their own state.
        foreach (Transform transform in gameObject.transform)
        {
            transform.gameObject.SetActive(false);
        }

        foreach (Transform transform in container.transform)
        {
            transform.gameObject.SetActive(false);
        }
        // container ends active whatever the loops did, so its children can be switched on
        // afterwards.
        container.SetActive(true);
    }


	/**
     * @function Reset
     * @brief バトルオーダー丸初期化
     * @return void
     */
    public void Reset()
    {
        // Only the first direct child named "effect" is removed per call.
        if (gameObject.transform.FindChild ("effect") != null) {
            Destroy (gameObject.transform.FindChild ("effect").gameObject);
        }
       
    }

	/**
     * @function MoveTo
     * @brief モーション付き移動挿入
     * @return void
     */
    public void MoveTo()
    {
        // Subscribing before the animation starts ensures its completion is caught; the handler
        // removes itself afterwards.
        battleOrderBallAnimation.sendBattleOrderBallAnimationComplete += BattleOrderBallAnimationCompleteHandler;
        battleOrderBallAnimation.MoveTo(this);
      
    }

     /**
     * @function MoveToForCombo
     * @brief  モーション付きコンボ移動
     * @return void
     */
    public void MoveToForCombo()
    {
        // No completion handler is attached, so sendMoveToComplete is not raised for combo moves.
        battleOrderBallAnimation.MoveToForCombo(this);
    }

    private void BattleOrderBallAnimationCompleteHandler(BattleOrderBallAnimation battleOrderBallAnimation)
    {
        battleOrderBallAnimation.sendBattleOrderBallAnimationComplete -= BattleOrderBallAnimationCompleteHandler;
        // Balls in the full-and-dead or full-and-drop state end their move without raising the
        // event.
        if (battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
        {
            return;
        }
        
        if (sendMoveToComplete != null)
        {
            sendMoveToComplete(this);
        }

    }
	
	/**
     * @function FadeTo
     * @brief  フェードインアウトモーション
     * @return void
     */
    public void FadeTo()
    {
        battleOrderBallAnimation.FadeTo(this);
    }

    /// <summary>
    /// delay and isRotateForever are passed unchanged to the animation component.
    /// </summary>
    public void ShowIn(int delay , bool isRotateForever = false)
    {
        battleOrderBallAnimation.ShowIn(this , delay , isRotateForever);
    }

    /**
     * @function RotateForever
     * @brief 自転スピードも遅くなって自転，
     * @return void
     */
    public void RotateForever()
    {
        battleOrderBallAnimation.RotateForever(this);
    }

	/**
	 * @function Dead
     * @brief プレーヤー死亡时．派生
     * @return void
     */
    public void Dead()
    {
        DisableAll();
        destroy.SetActive(true);
        // The destroy marker stays visible for 2.5 seconds before the ball object is removed.
        UnityEngine.Object.Destroy(gameObject, 2.5f);
    }

	/**
	 * @function Destroy
     * @brief 丸破壊
     * @return void
     */
    public void Destroy()
    {
        // Inside this class, calls to Destroy with an argument resolve to
        // UnityEngine.Object.Destroy, not to this parameterless method.
        if (battleOrderIconGameObject != null)
        {
            battleOrderIconGameObject.GetComponent<BattleOrderIcon>().insertToComplete -= InsertToCompleteHandler;
            UnityEngine.Object.Destroy(battleOrderIconGameObject);
        }
        // Unsubscribing first keeps a finishing animation from calling back into the ball being
        // torn down.
        battleOrderBallAnimation.sendBattleOrderBallAnimationComplete -= BattleOrderBallAnimationCompleteHandler;
        UnityEngine.Object.Destroy(battleOrderBallAnimation);
        UnityEngine.Object.Destroy(gameObject);
        UnityEngine.Object.Destroy(this);
    }


    private bool _isCombo;
    public bool IsCombo
    {
        get
        {
            return _isCombo;
        }
        set
        {
            _isCombo = value;           
            // The value is stored at once, but the display changes a second later and only if the
            // ball is active; on an inactive ball ShiftCombo is not scheduled.
            if (combo != null && gameObject.activeSelf == true)
            {
                Invoke("ShiftCombo", 1);
            }
        }
    }

}
