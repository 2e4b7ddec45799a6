/*
 * Animates a UILabel's text, either the whole label or character by character, using HOTween. Each
 * public set method records the label's text, scale and timing through saveOldData. The
 * per-character modes then clear the label and build one child UILabel per character with copied
 * styling. The animations run as chains of tween completion callbacks, with count as the shared
 * index of the character being animated; looping modes restart through Invoke by method name. The
 * cleanup method kills tweens, destroys the character labels, fires callBack and then removes this
 * component, so the component does not outlive a finished animation.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic; 

public class CommonWordAnimation : MonoBehaviour {
	/// <summary>
	/// Characters of the label's text; each one gets its own child label.
	/// </summary>
	private char[] words;

	/// <summary>
	/// Horizontal step between character slots in local units; each space before a character pulls
	/// it back by half of this.
	/// </summary>
	public int gapWidth = 25;
	private string keepString;
	
	/// <summary>
	/// Index of the character currently animating; wraps to 0 after the last one.
	/// </summary>
	private int count = 0;
	/// <summary>
	/// When false, the jump and scale up-down modes loop instead of finishing.
	/// </summary>
	private bool isOnce;
	private float upHeight;
	private float gapTime;
	private float changeScale;
	/// <summary>
	/// The label's localScale.x at the start; the whole-label and up-down modes scale back to this
	/// uniform value.
	/// </summary>
	private float oldScale;
	public float loopInterval = 1.0f;
	
	private List<GameObject> labelList = new List<GameObject>();
	
	private Tweener  positionHotween;
	private Tweener  downPositionHotween;
	private Tweener scaleHotween;
	
	private UILabel oldLabel;
	
	/// <summary>
	/// Invoked with (true, null) once cleanup runs.
	/// </summary>
	public Game.BusinessEntities.BELGeneralAPILogic.FunctionDel callBack; 
	
	void Start () {

	}

	void Update () {
		
	}
	
	/// <summary>
	/// Scales the whole label up to _scale over _gapTime, then back to its saved scale, then cleans
	/// up; the new colour stays after the animation.
	/// </summary>
	public void setWordLabel_Jump_Color(UILabel currentLabel,Color _color,float _scale = 5.0f ,float _gapTime = 0.5f){
		
		gapTime = _gapTime;
		changeScale = _scale;
		saveOldData (currentLabel, true, _gapTime);
		
		
		// Only non-empty text is animated; empty text goes straight to cleanup, which still fires
		// callBack.
		if (currentLabel.text != string.Empty || currentLabel.text != string.Empty) {
			currentLabel.color = _color;
			scaleHotween = HOTween.To (currentLabel.transform, gapTime, 
			                           new TweenParms().Prop ("localScale", new Vector3(changeScale,changeScale,changeScale))
			                           .OnComplete (new TweenDelegate.TweenCallback (jumpColorComplete)));
		} else {
			Destroy();
		}
		
	}

	private void jumpColorComplete(){
				
		// The finished scale-up tween is killed before the scale-down tween replaces it.
		if(scaleHotween != null) scaleHotween.Kill();

		scaleHotween = HOTween.To (oldLabel.transform, gapTime, 
		                           new TweenParms().Prop ("localScale", new Vector3(oldScale,oldScale,oldScale))
		                           .OnComplete (new TweenDelegate.TweenCallback (jumpColorDownComplete))
		                           );

	}

	private void jumpColorDownComplete(){
		
		if(scaleHotween != null) scaleHotween.Kill();
		
		Destroy ();
		
	}
	
	/// <summary>
	/// Sets the word string_jump.
	/// </summary>
	/// <param name="currentLabel">Current label.</param>
	/// <param name="_isOnce">If set to <c>true</c> is once.</param>
	/// <param name="_upHeight">_up height.</param>
	/// <param name="_gapTime">_gap time.</param>
	public void setWordString_jump(UILabel currentLabel,bool _isOnce = false,float _upHeight = 10.0f,float _gapTime = 0.1f){
		// Each character in turn rises to y = upHeight and drops back to 0; the next character
		// starts as soon as the previous one has risen.
		saveOldData (currentLabel, _isOnce, _gapTime);
		upHeight = _upHeight;
		
		if (currentLabel.text != string.Empty || currentLabel.text != string.Empty) {
			words = currentLabel.text.ToCharArray ();
			// The source label is blanked so that only the per-character labels show.
			currentLabel.text = string.Empty;
			createLabelList(currentLabel);
			startJumpAnimation ();
		} else {
			Destroy();
		}
	}
	
	private void saveOldData(UILabel currentLabel,bool _isOnce = false,float _gapTime = 0.1f){
		isOnce = _isOnce;
		gapTime = _gapTime;
		oldLabel = currentLabel;
		oldScale = currentLabel.transform.localScale.x;
		keepString = currentLabel.text;
	}
	
	/// <summary>
	/// Sets the word string_change scale.
	/// </summary>
	/// <param name="currentLabel">Current label.</param>
	/// <param name="_scale">Scale.</param>
	/// <param name="_gapTime">Gap time.</param>
	public void setWordString_changeScale(UILabel currentLabel,float _scale = 10.0f,float _gapTime = 0.1f){
		
		// Characters fly in one at a time from up and to the left of the first slot, shrinking
		// from _scale to 1, and the original text is restored at the end.
		changeScale = _scale;	
		saveOldData (currentLabel, true, _gapTime);
		
		if (currentLabel.text != string.Empty || currentLabel.text != string.Empty) {
			words = currentLabel.text.ToCharArray ();
			currentLabel.text = string.Empty;
			createLabelList(currentLabel);
			changeScaleHideLabelList();
			startChangeScaleAnimation();
		} else {
			Destroy();
		}
		
	}
	
	/// <summary>
	/// Sets the word string_scale up down.
	/// </summary>
	/// <param name="currentLabel">Current label.</param>
	/// <param name="_isOnce">If set to <c>true</c> is once.</param>
	/// <param name="_upScale">_up scale.</param>
	/// <param name="_gapTime">Gap time.</param>
	public void setWordString_ScaleUpDown(UILabel currentLabel,bool _isOnce = false,float _upScale = 10.0f,float _gapTime = 0.1f){
		// Each character grows to _upScale and shrinks back in turn. With _isOnce, the text is
		// restored and cleanup runs after the last character; otherwise the cycle repeats after
		// one second.
		changeScale = _upScale;	
		saveOldData (currentLabel, _isOnce, _gapTime);
		
		if (currentLabel.text != string.Empty || currentLabel.text != string.Empty) {
			words = currentLabel.text.ToCharArray ();
			currentLabel.text = string.Empty;
			createLabelList(currentLabel);
			scaleUpDownAnimation();
		} else {
			Destroy();
		}
		
	}
	
	
	/// <summary>
	/// Initializes the label characters.
	/// </summary>
	/// <param name="currentLabel">Current label.</param>
	private void createLabelList(UILabel currentLabel){
		// Children are parented to the source label, so their positions are in its local space and
		// follow its pivot through getPosition.
		for (int i=0; i <  words.Length; i++) {
			GameObject labelGameObject = new GameObject();
			UILabel newWordLabel = labelGameObject.AddComponent<UILabel>();
			copyFont(currentLabel,newWordLabel);

			labelGameObject.GetComponent<UILabel>().text = words[i].ToString();
			labelGameObject.transform.parent = currentLabel.transform;
			labelGameObject.transform.localScale = Vector3.one;
			
			
			labelGameObject.transform.localPosition = getPosition(i);
			labelList.Add (labelGameObject);
			
		}
		
	}
	
	/// <summary>
	/// Gets the gap half width.
	/// </summary>
	/// <returns>The gap half width.</returns>
	/// <param name="value">Value.</param>
	private int getGapHalfWidth(int value){
		// Counts spaces at indices value down to 1, excluding index 0, and returns half a gapWidth
		// per space, truncated. Example with gapWidth 25 and "a b c": value 4 finds spaces at 1
		// and 3, giving 25.
		int gapCount = 0;
		for (int i = value; i > 0; i--) {
			if(words[i].ToString () == " "){
				gapCount ++ ;
			}
		}
		return (int)(gapWidth * 0.5 * gapCount) ;
	}
	
	
	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="_countNum">_count number.</param>
	private Vector3 getPosition(int _countNum){
		// x is index * gapWidth minus the space correction. Centre pivots also subtract half the
		// label width, and right-side pivots subtract the full width. Example: index 2, gapWidth
		// 25, centre pivot, width 100 and no spaces gives 50 - 50 - 0 = 0.
		Vector3 pointPosition = Vector3.zero;
		if(oldLabel.pivot == UIWidget.Pivot.BottomLeft || oldLabel.pivot ==  UIWidget.Pivot.TopLeft || oldLabel.pivot == UIWidget.Pivot.Left){
			pointPosition = new Vector3 (_countNum * gapWidth - getGapHalfWidth (_countNum), 0.0f, 0.0f);
		}else if(oldLabel.pivot == UIWidget.Pivot.Bottom || oldLabel.pivot ==  UIWidget.Pivot.Center || oldLabel.pivot == UIWidget.Pivot.Top){
			pointPosition = new Vector3 (_countNum * gapWidth - oldLabel.width/2 - getGapHalfWidth (_countNum), 0.0f, 0.0f);
		}else{
			pointPosition = new Vector3 (_countNum * gapWidth - oldLabel.width  - getGapHalfWidth (_countNum), 0.0f, 0.0f);
		}
		
		return pointPosition;
		
	}
	
	/// <summary>
	/// Changes the scale hide label list.
	/// </summary>
	private void changeScaleHideLabelList(){
		// Every character is parked up and to the left of the first character's slot and hidden
		// until its turn in startChangeScaleAnimation.
		for (int i =0; i < labelList.Count; i++) {
			labelList[i].transform.localPosition = new Vector3(labelList[0].transform.localPosition.x -100f,labelList[0].transform.localPosition.y +100f,labelList[i].transform.localPosition.z);
		    labelList[i].SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Copies the font.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="newLabel">New label.</param>
	private void copyFont(UILabel source,UILabel newLabel){
		// Copies font and style, including pivot and depth, so each character renders like the
		// source and getPosition's pivot cases apply.
		newLabel.fontSize = source.fontSize;
		newLabel.color = source.color;
		newLabel.fontStyle = source.fontStyle;
		
		newLabel.bitmapFont = source.bitmapFont;
		newLabel.ambigiousFont = source.ambigiousFont;
		newLabel.trueTypeFont = source.trueTypeFont;
		newLabel.gradientTop = source.gradientTop;
		newLabel.gradientBottom = source.gradientBottom;
		newLabel.applyGradient = source.applyGradient;
		newLabel.effectStyle = source.effectStyle;
		newLabel.effectDistance = source.effectDistance;
		newLabel.overflowMethod = source.overflowMethod;
		newLabel.alignment = source.alignment;
		
		newLabel.pivot = source.pivot;
		newLabel.depth = source.depth;
		newLabel.effectColor = source.effectColor;
	}
	
	/// <summary>
	/// Starts the jump animation.
	/// </summary>
	private void startJumpAnimation(){
		// Tweens only y, up to upHeight, after a delay of half of gapTime, keeping x; upCompleted
		// continues the chain.
		positionHotween = HOTween.To (labelList[count].transform, gapTime,
		                        new TweenParms().Prop ("localPosition", new Vector3(labelList[count].transform.localPosition.x,upHeight,0.0f)).OnComplete (new TweenDelegate.TweenCallback (upCompleted))
		                        .Delay(gapTime/2.0f));
	}
	
	/// <summary>
	/// Starts the index of the scale animation.
	/// </summary>
	private void startChangeScaleAnimation(){
		
		labelList [count].SetActive (true);
		// The target is the character's normal slot; the position and scale tweens run together,
		// and the position tween drives the sequence.
		Vector3 position = getPosition (count);
		
		labelList [count].transform.localScale = new Vector3 (changeScale, changeScale, changeScale);
		
		positionHotween = HOTween.To (labelList[count].transform, gapTime,
		                              new TweenParms().Prop ("localPosition",position).OnComplete (new TweenDelegate.TweenCallback (changeScale_positionHotween_Complete)));
		
		scaleHotween = HOTween.To (labelList[count].transform, gapTime, 
		                           new TweenParms().Prop ("localScale", Vector3.one).OnComplete (new TweenDelegate.TweenCallback (changeScale_scaleHotween_Complete)));
	}
	
	/// <summary>
	/// Changes the scale_position hotween_ complete.
	/// </summary>
	private void changeScale_positionHotween_Complete(){
		// After the last character, the label's text is restored and cleanup removes the
		// per-character labels.
		positionHotween.Kill();
		count += 1;
		if (count == words.Length) {
			count = 0;
			oldLabel.text = keepString;
			Destroy();
		}else{
			startChangeScaleAnimation();
		}
		
	}
	
	/// <summary>
	/// Changes the scale_scale hotween_ complete.
	/// </summary>
	private void changeScale_scaleHotween_Complete(){
		
	}
	
	/// <summary>
	/// Ups the completed.
	/// </summary>
	private void upCompleted(){
		
		// The current character's drop starts here while count moves on, so the next rise overlaps
		// this fall.
		downPositionHotween = HOTween.To (labelList[count].transform, gapTime,
		                                  new TweenParms().Prop ("localPosition", new Vector3(labelList[count].transform.localPosition.x,0.0f,0.0f)).OnComplete (new TweenDelegate.TweenCallback (downCompleted)));
		positionHotween.Kill();
		count += 1;
		if (count == words.Length) {
			count = 0;
			if(isOnce)return;
			// Invoke looks the method up by name, so renaming startJumpAnimation stops the
			// looping; with isOnce the chain stops at the return above.
			Invoke ("startJumpAnimation", loopInterval);
		}else{
			startJumpAnimation();
		}
		
		
	}
	
	/// <summary>
	/// Downs the completed.
	/// </summary>
	private void downCompleted(){
		
		downPositionHotween.Kill();
		
	}
	
	/// <summary>
	/// Scales up down animation.
	/// </summary>
	private void scaleUpDownAnimation(){
		// Scales the current character up to changeScale; scaleUpComplete then scales it to
		// oldScale.
		scaleHotween = HOTween.To (labelList[count].transform, gapTime, 
		                           new TweenParms().Prop ("localScale", new Vector3(changeScale,changeScale,changeScale)).OnComplete (new TweenDelegate.TweenCallback (scaleUpComplete)));
	}
	
	/// <summary>
	/// Scales up complete.
	/// </summary>
	private void scaleUpComplete(){
		scaleHotween.Kill();
		
		// Characters return to oldScale, the source label's own scale, rather than to the 1 they
		// were created with.
		scaleHotween = HOTween.To (labelList[count].transform, gapTime, 
		                           new TweenParms().Prop ("localScale", new Vector3(oldScale,oldScale,oldScale))
		                           .OnComplete (new TweenDelegate.TweenCallback (scaleDownComplete))
		                           );
	}
	
	/// <summary>
	/// Scales down complete.
	/// </summary>
	private void scaleDownComplete(){
		scaleHotween.Kill();
		count += 1;
		if (count == words.Length) {
			count = 0;
			if(isOnce){
				oldLabel.text = keepString;
				Destroy();
			}else{
				// Restarts the cycle from the first character after one second, again through
				// Invoke by name.
				Invoke ("scaleUpDownAnimation", 1.0f);
			}
			
		}else{
			scaleUpDownAnimation();
		}
	}
	
	/// <summary>
	/// Kills the tweens it holds, destroys the character objects, notifies callBack, then removes
	/// this component. Destroy(item) and Destroy(this) resolve to Unity's Object.Destroy, not to
	/// this method.
	/// </summary>
	private void Destroy(){
		if(positionHotween !=null){
			positionHotween.Kill();
			positionHotween = null;
		}
		if(scaleHotween!=null ){
			scaleHotween.Kill();
			scaleHotween = null;
		}
		while (labelList.Count > 0) {
			GameObject item = labelList[0] ;
			labelList.RemoveAt(0);
			Destroy(item);
		}
		
		if(callBack != null)callBack(true,null);
		
		Destroy (this);
	}
}
