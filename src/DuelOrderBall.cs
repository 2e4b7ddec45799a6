/*
 * A UI ball that stands for one player's slot in a turn order. Init fills unassigned part
 * references by child name and builds the parts table; the property setters then drive the
 * visuals, Index setting draw depths, Element and PlayerType choosing the coloured base sprite,
 * and IsCombo showing the combo marker and, a second later, the element glow. MoveTo, ScaleTo,
 * RotateTo and FlyToCurve run HOTween tweens and call the caller's callback once on completion.
 * Dead shows the destroy part and removes the object after three seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class DuelOrderBall : MonoBehaviour
{
    [HideInInspector]
    public DuelOrderBall nextDuelOrderBall;

    [HideInInspector]
    public DuelOrderBall previousDuelOrderBall;


    [HideInInspector]
    public BattlePlayer battlePlayer;
    public AttackType attackType;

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
    public GameObject swordSkill;
    public GameObject unitSkill;

    public GameObject container;

    private GameObject[] parts;

    private float[] ballSizeScale = new float[] { 1f, 1.5f, 2f };

    private int _index = 1;
    /// <summary>
    /// Setting Index recomputes draw depths at once through SetLayer, so the part references must
    /// already be set.
    /// </summary>
    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            SetLayer();
        }
    }


    private int _element = 1;
    /// <summary>
    /// Setting Element or PlayerType resets the ball to its resting look through ShiftSet, which
    /// also hides any combo marker or glow.
    /// </summary>
    public int Element
    {
        get
        {
            return _element;
        }
        set
        {
            _element = value;
            ShiftSet();
        }
    }

    private PlayerType _playerType = PlayerType.Friend;
    public PlayerType PlayerType
    {
        get
        {
            return _playerType;
        }
        set
        {
            _playerType = value;
            ShiftSet();
        }
    }

    public static bool isAuto = false;

    private bool _isCombo = false;
    /// <summary>
    /// Each set starts a new ShiftCombo coroutine, so setting it twice within a second runs two;
    /// each reads IsCombo again when it resumes, so the glow follows the latest value.
    /// </summary>
    public bool IsCombo
    {
        get
        {
            return _isCombo;
        }
        set
        {
            _isCombo = value;
            StartCoroutine(ShiftCombo());
        }
    }

    private int baseDepth;

    /// <summary>
    /// Fields left unassigned in the inspector are looked up as direct children by name.
    /// </summary>
    public void Init()
    {
        if (empty == null)
        {
            empty = this.transform.Find("empty").gameObject;
        }
        if (baseRed == null)
        {
            baseRed = this.transform.Find("baseRed").gameObject;
        }
        if (baseBlue == null)
        {
            baseBlue = this.transform.Find("baseBlue").gameObject;
        }
        if (baseGreen == null)
        {
            baseGreen = this.transform.Find("baseGreen").gameObject;
        }
        if (enemyRed == null)
        {
            enemyRed = this.transform.Find("enemyRed").gameObject;
        }

        if (enemyBlue == null)
        {
            enemyBlue = this.transform.Find("enemyBlue").gameObject;
        }
        if (enemyGreen == null)
        {
            enemyGreen = this.transform.Find("enemyGreen").gameObject;
        }

        if (glowRed == null)
        {
            glowRed = this.transform.Find("glowRed").gameObject;
        }
        if (glowBlue == null)
        {
            glowBlue = this.transform.Find("glowBlue").gameObject;
        }
        if (glowGreen == null)
        {
            glowGreen = this.transform.Find("glowGreen").gameObject;
        }

        if (destroy == null)
        {
            destroy = this.transform.Find("destroy").gameObject;
        }
        if (combo == null)
        {
            combo = this.transform.Find("combo").gameObject;
        }
        if (swordSkill == null)
        {
            swordSkill = this.transform.Find("swordSkill").gameObject;
        }
        if (unitSkill == null)
        {
            unitSkill = this.transform.Find("unitSkill").gameObject;
        }

        if (characterPicture == null)
        {
            characterPicture = this.transform.Find("characterPicture").gameObject;
        }

        // Parts table indexed by DuelOrderBallParts; only the parts stored here can be used by
        // RotatePartsTo.
        parts = new GameObject[15];
        parts[(int)DuelOrderBallParts.Empty] = empty;
        parts[(int)DuelOrderBallParts.ElementCombo] = combo;
        parts[(int)DuelOrderBallParts.Destroy] = destroy;
        parts[(int)DuelOrderBallParts.SwordSkillEffect] = swordSkill;
        parts[(int)DuelOrderBallParts.UnitSkillEffect] = unitSkill;
        parts[(int)DuelOrderBallParts.Empty] = empty;

        SetLayer();

        DisableAll();

        //透明にして渡す
        empty.SetActive(true);
    }

    /// <summary>
    /// Gives each ball a band of ten depths, baseDepth = (8 - index) * 10, with index 0 treated as
    /// 1, so lower indices draw above higher ones. Example: index 3 gives 50 for the empty part, 51
    /// for the skill overlays, 52 for glows, 53 for base sprites, 54 for the picture and 55 for
    /// destroy and combo with all their child sprites.
    /// </summary>
    void SetLayer()
    {
        int index = _index == 0 ? 1 : _index;
        baseDepth = (8 - index) * 10;

        int tmpDepth = baseDepth;
        empty.GetComponent<UISprite>().depth = tmpDepth;
        ++tmpDepth;
        swordSkill.GetComponent<UISprite>().depth = tmpDepth;
        unitSkill.GetComponent<UISprite>().depth = tmpDepth;
        ++tmpDepth;
        glowRed.GetComponent<UISprite>().depth = tmpDepth;
        glowBlue.GetComponent<UISprite>().depth = tmpDepth;
        glowGreen.GetComponent<UISprite>().depth = tmpDepth;
        ++tmpDepth;
        baseRed.GetComponent<UISprite>().depth = tmpDepth;
        baseBlue.GetComponent<UISprite>().depth = tmpDepth;
        baseGreen.GetComponent<UISprite>().depth = tmpDepth;
        enemyRed.GetComponent<UISprite>().depth = tmpDepth;
        enemyBlue.GetComponent<UISprite>().depth = tmpDepth;
        enemyGreen.GetComponent<UISprite>().depth = tmpDepth;
        ++tmpDepth;
        characterPicture.GetComponent<UI2DSprite>().depth = tmpDepth;
        ++tmpDepth;
        destroy.GetComponent<UIWidget>().depth = tmpDepth;

        // The true argument includes inactive children, so hidden destroy and combo sprites get
        // the depth too.
        foreach(UISprite sprite in destroy.GetComponentsInChildren<UISprite>(true))
        {
            sprite.depth = tmpDepth;
        }

        combo.GetComponent<UIWidget>().depth = tmpDepth;
        foreach (UISprite sprite in combo.GetComponentsInChildren<UISprite>(true))
        {
            sprite.depth = tmpDepth;
        }
        
    }

    private void ShiftEmpty()
    {
        DisableAll();
        empty.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the resting look: everything hidden, then the empty part, the base sprite for
    /// element 1, 2 or 3 (red, blue, green) in friend or enemy style, and the picture. An element
    /// outside 1 to 3 or another player type shows no base sprite.
    /// </summary>
    private void ShiftSet()
    {
        ShiftEmpty();

        if (_playerType == PlayerType.Friend)
        {
            if (_element == 1)
            {
                baseRed.SetActive(true);
            }
            else if (_element == 2)
            {
                baseBlue.SetActive(true);
            }
            else if (_element == 3)
            {
                baseGreen.SetActive(true);
            }
        }
        else if (_playerType == PlayerType.Enemy)
        {
            if (_element == 1)
            {
                enemyRed.SetActive(true);
            }
            else if (_element == 2)
            {
                enemyBlue.SetActive(true);
            }
            else if (_element == 3)
            {
                enemyGreen.SetActive(true);
            }
        }

        characterPicture.SetActive(true);
    }

    private void ShiftElement()
    {
        ShiftSet();
        if (IsCombo)
        {
            combo.SetActive(true);
        }
        else
        {
            combo.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the combo marker at once and the element's glow one second later; both follow IsCombo.
    /// </summary>
    IEnumerator ShiftCombo()
    {
        ShiftSet();
        combo.SetActive(IsCombo);

        yield return new WaitForSeconds(1f);

        if (_element == 1)
        {
            glowRed.SetActive(IsCombo);
        }
        else if (_element == 2)
        {
            glowBlue.SetActive(IsCombo);
        }
        else if (_element == 3)
        {
            glowGreen.SetActive(IsCombo);
        }
    }

    private void ShiftSwordSkill()
    {
        StartCoroutine(ShiftCombo());

        if (attackType == AttackType.SwordSkill)
        {
            swordSkill.SetActive(true);
            SwordSkillSWF();
        }
        else
        {
            swordSkill.SetActive(false);
        }
    }

    private void ShiftUnitSkill()
    {
        StartCoroutine(ShiftCombo());

        if (attackType == AttackType.UnitSkill)
        {
            unitSkill.SetActive(true);
            UnitSkillSWF();
        }
        else
        {
            unitSkill.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates every direct child of the ball and of the container, then activates the
    /// container so its children can be switched on one by one.
    /// </summary>
    private void DisableAll()
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in container.transform)
        {
            child.gameObject.SetActive(false);
        }

        container.SetActive(true);
    }

    /// <summary>
    /// Only one move callback is held: calling MoveTo again before the first move ends replaces it,
    /// the first tween to finish calls the newest callback and clears it, and later completions
    /// call nothing. ScaleTo and the rotate methods follow the same rule, RotateTo and
    /// RotatePartsTo sharing one callback.
    /// </summary>
    public void MoveTo(Vector3 destination, float time, Action<DuelOrderBall> onMoveComplete = null)
    {
        onMoveCompleteEvent = onMoveComplete;
        HOTween.To(this.transform, time, new TweenParms().Prop("localPosition", destination).OnComplete(this.OnMoveComplete, new object[] { this }));
    }

    private Action<DuelOrderBall> onMoveCompleteEvent;
    private void OnMoveComplete(TweenEvent e)
    {
        if (onMoveCompleteEvent != null)
        {
			// e.parms[0] is the ball passed to OnComplete, so the callback receives this ball.
			onMoveCompleteEvent(e.parms[0] as DuelOrderBall);
            onMoveCompleteEvent = null;
        }
    }


    public void ScaleTo(Vector3 scale, float time, Action<DuelOrderBall> onScaleComplete = null)
    {
        onScaleCompleteEvent = onScaleComplete;
        HOTween.To(this.transform, time, new TweenParms().Prop("localScale", scale).OnComplete(this.OnScaleComplete, new object[] { this }));
    }

    private Action<DuelOrderBall> onScaleCompleteEvent;
    private void OnScaleComplete(TweenEvent e)
    {
        if (onScaleCompleteEvent != null)
        {
            onScaleCompleteEvent(e.parms[0] as DuelOrderBall);
            onScaleCompleteEvent = null;
        }
    }

    public void RotateTo(float angle, float time, Action<DuelOrderBall> onRotationComplete = null)
    {
        onRotateCompleteEvent = onRotationComplete;
        // Rotation is relative: the angle is added to the current z Euler angle, e.g. 30 plus 90
        // tweens to 120.
        Vector3 rotation = this.transform.localEulerAngles + new Vector3(0, 0, angle);
        HOTween.To(this.transform, time, new TweenParms().Prop("localEulerAngles", rotation).OnComplete(this.OnRotateComplete, new object[] { this }));
    }

    public void RotatePartsTo(DuelOrderBallParts part, float angle, float time, Action<DuelOrderBall> onRotationComplete = null)
    {
        onRotateCompleteEvent = onRotationComplete;
        Vector3 rotation = parts[(int)part].transform.localEulerAngles + new Vector3(0, 0, angle);

        HOTween.To(parts[(int)part].transform, time, new TweenParms().Prop("localEulerAngles", rotation).OnComplete(this.OnRotateComplete, new object[] { this }));
    }

    private Action<DuelOrderBall> onRotateCompleteEvent;
    private void OnRotateComplete(TweenEvent e)
    {
        if (onRotateCompleteEvent != null)
        {
            onRotateCompleteEvent(e.parms[0] as DuelOrderBall);
            onRotateCompleteEvent = null;
        }
    }

    private Action<DuelOrderBall> onFlyCompleteEvent;

    /// <summary>
    /// Flies the container from fromObj's world position to the ball's own position in two stages.
    /// The first tweens to a point one unit above the target with x scaled by 0.99 while shrinking
    /// to 0.75, taking 0.15 s when _comboTime is positive and 0.45 s otherwise; e.g. a target at
    /// (2, 0, 0) gives (1.98, 1, 0).
    /// </summary>
    public void FlyToCurve(Transform fromObj, int _comboTime, Action<DuelOrderBall> onFlyComplete = null)
    {
        ShiftSet();
        onFlyCompleteEvent = onFlyComplete;

        Vector3 startPosition = fromObj.position;
        Vector3 endPosition = this.transform.TransformPoint(Vector3.zero);

        container.transform.position = startPosition;

		// Killing the previous tween keeps an earlier flight from moving the container at the same
		// time.
		if (tweener != null) tweener.Kill ();

        if (_comboTime > 0)
        {
            tweener = HOTween.To(container.transform, MOVE_CURVE_SPEED, new TweenParms().Prop("position", new Vector3(endPosition.x * ratio, endPosition.y + JUMP_HEIGHT, endPosition.z)).Prop("localScale", new Vector3(0.75f, 0.75f, 1f)).OnComplete(this.FlyToCompleteHandler, new object[] { endPosition }));
        }
        else
        {
            tweener = HOTween.To(container.transform, MOVE_CURVE_SPEED * 3f, new TweenParms().Prop("position", new Vector3(endPosition.x * ratio, endPosition.y + JUMP_HEIGHT, endPosition.z)).Prop("localScale", new Vector3(0.75f, 0.75f, 1f)).OnComplete(this.FlyToCompleteHandler, new object[] { endPosition }));
        }
    }

    /// <summary>
    /// Second stage: moves the container to the saved end position over 0.15 s and restores scale
    /// 1.
    /// </summary>
    private void FlyToCompleteHandler(TweenEvent e)
    {
        Vector3 endPosition = (Vector3)e.parms[0];

		if (tweener != null) tweener.Kill ();

		tweener = HOTween.To(container.transform, MOVE_CURVE_SPEED, new TweenParms().Prop("position", endPosition).Prop("localScale", new Vector3(1f, 1f, 1f)).OnComplete(this.OnFlyToCompleteHandler, new object[] { gameObject }));
    }

    /// <summary>
    /// Snaps the container back under the ball, restores the resting look, runs the skill hook for
    /// the attack type, then calls the fly callback once and clears it.
    /// </summary>
    private void OnFlyToCompleteHandler(TweenEvent e)
    {
        container.transform.localPosition = Vector3.zero;

        ShiftSet();
        if (attackType == AttackType.UnitSkill)
        {
			MyDebug.Log("unit");
            UnitSkillSWF();
        }
        else if (attackType == AttackType.SwordSkill)
        {
			MyDebug.Log("sword");
            SwordSkillSWF();
        }

        if (onFlyCompleteEvent != null)
        {
            onFlyCompleteEvent(this);
            onFlyCompleteEvent = null;
        }
    }

    //[+]移動関連処理.

    private const int finalIndex = 8;

    private const float ratio = 0.99f;
    private const int JUMP_HEIGHT = 1;
    private const float MOVE_CURVE_SPEED = 0.15f;
    private const float MOVE_LINE_SPEED = 0.25f;

    /// <summary>
    /// Single tween handle shared by both flight stages, so a new stage or flight can kill the
    /// running one.
    /// </summary>
    private Tweener tweener;

    /// <summary>
    /// Builds a sprite from the whole texture with a centred pivot; the scale set afterwards
    /// replaces the size MakePixelPerfect gave.
    /// </summary>
    public void SetCharacterImage(Texture2D texture)
    {
        UI2DSprite sprite = characterPicture.GetComponent<UI2DSprite>();
        sprite.sprite2D = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.MakePixelPerfect();
		sprite.transform.localScale = new Vector3(0.53f, 0.53f, 1f); // フォト反映を見送る為固定サイズに
    }

    /// <summary>
    /// Leaves only the destroy part visible and destroys the GameObject after 3 seconds.
    /// </summary>
    public void Dead()
    {
        DisableAll();
        destroy.SetActive(true);
		UnityEngine.Object.Destroy(this.gameObject, 3.0f);
    }

    public void SwordSkillSWF()
    {
    }

    public void UnitSkillSWF()
    {
    }

    public void Destroy()
    {
        // Unity's overloaded equality makes this false once the object has been destroyed.
        if (this.gameObject != null)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Returns the ball to its empty look without touching depth, position or tweens.
    /// </summary>
    public void Clear()
    {
        ShiftEmpty();
    }
}
