/*
 * Moves camera, enemy, player and background objects under its own rig for the length of an
 * animation clip, then puts them back. The Instance property finds or builds the rig from a
 * Resources prefab inside "Battle". Callers then assign CameraMain, Enemy, Player and the
 * backgrounds, and each setter records the object's parent and local position, and for some its
 * angles, before reparenting it. StartAnimation plays a clip on an Animation component added to
 * this object while Update pins the borrowed objects at fixed local offsets every frame.
 * EndAnimation restores every borrowed object from the recorded values, resets the rig and clears
 * the playing flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Scenario;

public class SSAnimatorNeo : MonoBehaviour {
	/// <summary>
	/// Sets the rig container 10000 units above the Battle origin; Instance and Init both use it.
	/// </summary>
	public static Vector3 containerOffset = new Vector3(0.0f, 10000.0f, 0.0f);
	public static string resourcePath = "Debug/SSAnimatorNeo";


	/// <summary>
	/// True loads clips by name from Resources under animationPath; false plays only clips
	/// registered with AddAnimationClip, and also makes Init build the container and empty the rig.
	/// </summary>
	public bool isDebug = true;
	/// <summary>
	/// When true, a newly assigned enemy or player is parked at (1000000, 1000000, 0) until Update
	/// moves it once playback starts.
	/// </summary>
	public bool isShowOnlyWhenAnimate = true;
	public bool isFixedBackground = false;
	public float BGrotation = 0;
	public Transform myPositionCamera;
	public Transform myQuakeCamera;
	public Transform myEnemy;
	public Transform myPlayer;
	public Transform myBackgroundF;
	public Transform myBackgroundB;
	public Transform myEffect;

	/// <summary>
	/// Rest positions of the rig nodes, taken in Init and written back by EndAnimation.
	/// </summary>
	Vector3 myCamPosCache;
	Vector3 myEnemyPosCache;
	Vector3 myEnemyAngCache;
	Vector3 myPlayerPosCache;
	Vector3 myPlayerAngCache;
	Vector3 myBackgroundFPosCache;
	Vector3 myBackgroundBPosCache;

	private static SSAnimatorNeo _instance = null;
	private string animationPath = "animations";

	private Animation animation;
	private Dictionary<string, AnimationClip> animationClips = new Dictionary<string, AnimationClip>();
	private CameraZoomHelper cameraZoomHelper;

	private GameObject effectObject;
	/// <summary>
	/// Set by StartAnimation only when a clip was found; it gates the enemy and player offsets in
	/// Update.
	/// </summary>
	private bool isPlaying = false;


	// Cache for return to original.
	Vector3 camPosCache;
	Vector3 camAngCache;
	Vector3 enemyPosCache;
	Vector3 enemyAngCache;
	Vector3 playerPosCache;
	Vector3 playerAngCache;
	Vector3 backgroundFPosCache;
	Vector3 backgroundBPosCache;

	private Transform camParentCache;
	private Transform enemyParentCache;
	private Transform playerParentCache;
	private Transform backgroundFParentCache;
	private Transform backgroundBParentCache;
	#region Set Outside

	GameObject _cameraMain;
	GameObject _enemy;
	GameObject _player;
	GameObject _backgroundF;
	GameObject _backgroundB;


	/// <summary>
	/// Reuses an active object named SSAnimatorNeo if there is one; otherwise it instantiates the
	/// prefab at resourcePath under a new container parented to Battle, which must exist. Init runs
	/// once, on the first read.
	/// </summary>
	public static SSAnimatorNeo Instance {
		get {
			if (_instance == null) {
				// Check existing OMSCAnimator is in scene.
				GameObject OMSCAnimatorObj = GameObject.Find("SSAnimatorNeo");
				if (OMSCAnimatorObj == null) {
					// Create OMSCAnimatorObj
					GameObject OMSCAnimatorContainer = new GameObject();
					OMSCAnimatorContainer.name = "SSAnimatorNeoContainer";
					OMSCAnimatorContainer.transform.parent = GameObject.Find("Battle").transform;
					OMSCAnimatorContainer.transform.localPosition = containerOffset;
					OMSCAnimatorContainer.transform.localScale = new Vector3(1, 1, 1);

					// Instantiate
					OMSCAnimatorObj = Instantiate(Resources.Load(resourcePath)) as GameObject;
					OMSCAnimatorObj.transform.parent = OMSCAnimatorContainer.transform;
					OMSCAnimatorObj.transform.localPosition = new Vector3(0, 0, 0);
					OMSCAnimatorObj.transform.localScale = new Vector3(1, 1, 1);
					OMSCAnimatorObj.name = "SSAnimatorNeo";
				}


				_instance = OMSCAnimatorObj.GetComponent<SSAnimatorNeo>();
				_instance.Init();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Runs every frame, so these values override any position set on the borrowed objects
	/// themselves, and the clip can only move them through the rig nodes. Example: during play the
	/// enemy sits at local (0, 0, 10000) under the enemy node, and both backgrounds sit at (0, 0,
	/// 20000).
	/// </summary>
	void Update() {
		if (_cameraMain != null) _cameraMain.transform.localPosition = Vector3.zero;
		if (_cameraMain != null) _cameraMain.transform.localEulerAngles = Vector3.zero;

		if (_enemy != null && isPlaying) _enemy.transform.localPosition = new Vector3(0, 0, 10000);
		if (_player != null && isPlaying) _player.transform.localPosition = new Vector3(0, 0, 10000);

		if (_backgroundB != null) _backgroundB.transform.localPosition = new Vector3(0,0,20000);
		if (_backgroundF != null) _backgroundF.transform.localPosition = new Vector3(0,0,20000);

		// Puts backgroundB under the position camera every frame, 18000 units ahead and rolled by
		// BGrotation degrees, so it keeps following the camera.
		if (isFixedBackground) {
			myBackgroundB.transform.parent = myPositionCamera.transform;
			myBackgroundB.transform.localPosition = new Vector3(0,0,18000);
			myBackgroundB.transform.localEulerAngles = new Vector3(0,0,BGrotation);
		}

	}


	/// <summary>
	/// The value must be non-null; its place is recorded before it moves under the quake camera, so
	/// it follows whatever moves that node, including what AddQuake sets up.
	/// </summary>
	public GameObject CameraMain {
		get { return _cameraMain; }

		set {

			camPosCache = value.transform.localPosition;
			camAngCache = value.transform.localEulerAngles;
			camParentCache = value.transform.parent;

			_cameraMain = value;
			_cameraMain.transform.parent = myQuakeCamera;
			_cameraMain.transform.localPosition = Vector3.zero;


			// The zoom helper lives on the position camera and is added only if missing;
			// SetZoomRate and EndAnimation use it, so CameraMain must be set before either.
			cameraZoomHelper = myPositionCamera.GetComponent<CameraZoomHelper>();

			if(cameraZoomHelper==null){
				cameraZoomHelper = myPositionCamera.gameObject.AddComponent<CameraZoomHelper>();
				Debug.Log("zoome helper is not null");

			}
		
			cameraZoomHelper.SetCamera(_cameraMain.GetComponent<Camera>());

		}
	}
	
	/// <summary>
	/// The recorded position, angles and parent are what EndAnimation restores; assigning a second
	/// enemy overwrites the first one's record.
	/// </summary>
	public GameObject Enemy {
		get { return _enemy; }
		
		set {

			enemyPosCache = value.transform.localPosition;
			enemyAngCache = value.transform.localEulerAngles;
			enemyParentCache = value.transform.parent;

			_enemy = value;
			_enemy.transform.parent = myEnemy;
			_enemy.transform.localPosition = isShowOnlyWhenAnimate ? new Vector3(1000000, 1000000, 0) : Vector3.zero;
		}
	}
	
	public GameObject Player {
		get { return _player; }
		
		set {

			playerPosCache = value.transform.localPosition;
			playerAngCache = value.transform.localEulerAngles;
			playerParentCache = value.transform.parent;

			_player = value;
			_player.transform.parent = myPlayer;
			_player.transform.localPosition = isShowOnlyWhenAnimate ? new Vector3(1000000, 1000000, 0) : Vector3.zero;
		}
	}

	/// <summary>
	/// Backgrounds record only position and parent, not angles.
	/// </summary>
	public GameObject BackgroundF {
		get { return _backgroundF; }

		set {

			backgroundFPosCache = value.transform.localPosition;
			backgroundFParentCache = value.transform.parent;

			_backgroundF = value;
			_backgroundF.transform.parent = myBackgroundF;
			_backgroundF.transform.localPosition = Vector3.zero;


		}
	}

	public GameObject BackgroundB {
		get { return _backgroundB; }
		
		set {

			backgroundBPosCache = value.transform.localPosition;
			backgroundBParentCache = value.transform.parent;

			_backgroundB = value;
			_backgroundB.transform.parent = myBackgroundB;
			_backgroundB.transform.localPosition = Vector3.zero;
		}
	}

	#endregion

	/// <summary>
	/// Reports the shared static instance, so every component gives the same answer.
	/// </summary>
	public bool CheckHasInstance() {
		if (_instance == null)
			return false;

		return true;
	}

	// Set transform.

	public void Init() {
		// In release mode, a rig that is not inside a container gets one built around it, the same
		// way the Instance property does; in debug mode it stays where it is.
		if (transform.parent == null || transform.parent.name != "SSAnimatorNeoContainer") {
			if (!isDebug) {
				// Create OMSCAnimatorObj
				GameObject OMSCAnimatorContainer = new GameObject();
				OMSCAnimatorContainer.name = "SSAnimatorNeoContainer";
				OMSCAnimatorContainer.transform.parent = GameObject.Find("Battle").transform;
				OMSCAnimatorContainer.transform.localPosition = containerOffset;
				OMSCAnimatorContainer.transform.localScale = new Vector3(1, 1, 1);

				transform.parent = OMSCAnimatorContainer.transform;
				transform.localPosition = new Vector3(0, 0, 0);
				transform.localScale = new Vector3(1, 1, 1);
			}
		}


		// Rig nodes not set in the inspector are looked up by child path, and the lines below need
		// every one of them present.
		if (myPlayer == null) {
			myPlayer = transform.Find("player");
		}

		if (myEnemy == null) {
			myEnemy = transform.Find("enemy");
		}

		if (myPositionCamera == null) {
			myPositionCamera = transform.Find("cam");
		}

		if (myQuakeCamera == null) {
			myQuakeCamera = transform.Find("cam/camQuake");
		}

		if (myBackgroundB == null) {
			myBackgroundB = transform.Find("backgroundB");
		}

		if (myBackgroundF == null) {
			myBackgroundF = transform.Find("backgroundF");
		}

		if (myEffect == null) {
			myEffect = transform.Find("effect");
		}

		// Release mode removes leftovers from earlier runs before the rest positions are recorded.
		if (!isDebug)
			Clean();

		myQuakeCamera.localPosition = Vector3.zero;
		myCamPosCache = myPositionCamera.localPosition;
		myPlayerPosCache = myPlayer.localPosition;
		myEnemyPosCache = myEnemy.localPosition;
		myBackgroundFPosCache = myBackgroundF.localPosition;
		myBackgroundBPosCache = myBackgroundB.localPosition;


		effectObject = GameObject.Find("Battle/Effect");

	}

	// Public method.

	public void StartAnimation(string animationclipname) {

		// An unregistered name returns without playing, and isPlaying stays false. A clip is added
		// to the Animation component only the first time its name is seen.
		if (!isDebug) { //Release mode.
			if (!animationClips.ContainsKey(animationclipname))
				return;

			if (animation == null)
				animation = gameObject.AddComponent<Animation>();
			
			AnimationClip clip = animationClips[animationclipname];
			
			if (animation.GetClip(animationclipname) == null)
				animation.AddClip(clip, animationclipname);

			animation.Play(animationclipname);

			isPlaying = true;
		} else { //Debug mode.
			if (animation == null)
				animation = gameObject.AddComponent<Animation>();
			
			// Example: StartAnimation("skill") loads animations/skill, and a missing resource
			// returns silently.
			AnimationClip clip = Resources.Load(animationPath + "/" + animationclipname) as AnimationClip;

			if (clip == null)
				return;
			
			if (animation.GetClip(animationclipname) == null)
				animation.AddClip(clip, animationclipname);
			
			animation.Play(animationclipname);
			
			isPlaying = true;

		}

		}

	/// <summary>
	/// Ends the animation.
	/// 
	/// Before call this method, you must are animation end.
	/// </summary>
	public void EndAnimation() {

		// Delete animation component.
		Destroy(animation);
		// Unity destroys the component at the end of the frame, after which the field compares
		// equal to null, so the next StartAnimation adds a fresh Animation.
		cameraZoomHelper.Finalize();

		// Each borrowed object goes back under its recorded parent with its recorded pose and is
		// released, so the next setter call starts clean.
		if (_cameraMain != null) {
			_cameraMain.transform.parent = camParentCache;
			_cameraMain.transform.localPosition = camPosCache;
			_cameraMain.transform.localEulerAngles = camAngCache;
			_cameraMain = null;
		}
		if (_enemy != null) {
			_enemy.transform.parent = enemyParentCache;
			_enemy.transform.localPosition = enemyPosCache;
			_enemy.transform.localEulerAngles = enemyAngCache;
			_enemy = null;
		}
		if (_player != null) {
			_player.transform.parent = playerParentCache;
			_player.transform.localPosition = playerPosCache;
			_player.transform.localEulerAngles = playerAngCache;
			_player = null;
		}
		if (_backgroundF != null) {
			_backgroundF.transform.parent = backgroundFParentCache;
			_backgroundF.transform.localPosition = backgroundFPosCache;
			_backgroundF = null;
		}
		if (_backgroundB != null) {
			_backgroundB.transform.parent = backgroundBParentCache;
			_backgroundB.transform.localPosition = backgroundBPosCache;
			_backgroundB = null;
		}

		// The chained assignment zeroes both this object's own position and the quake camera
		// offset.
		transform.localPosition = myQuakeCamera.localPosition = Vector3.zero;
		myPositionCamera.localPosition = myCamPosCache;
		myEnemy.localPosition = myEnemyPosCache;
		myPlayer.localPosition = myPlayerPosCache;
		myBackgroundF.localPosition = myBackgroundFPosCache;
		myBackgroundB.localPosition = myBackgroundBPosCache;

		// Background nodes return to identity world rotation rather than to a recorded value.
		myBackgroundF.rotation = Quaternion.Euler(0,0,0);
		myBackgroundB.rotation = Quaternion.Euler(0,0,0);

		isPlaying = false;
	}

	public void AddQuake(EasyQuakeType type) {
		QuakeFactory.CreateQuake(myQuakeCamera.gameObject, type, null);
	}

	/// <summary>
	/// Duplicate names are ignored, so adding a different clip under an existing name keeps the
	/// first one.
	/// </summary>
	public void AddAnimationClip(AnimationClip clip) {
		if (!animationClips.ContainsKey(clip.name))
			animationClips.Add(clip.name, clip);
	}

	/// <summary>
	/// Enemy and player must both be assigned already; they are activated before the rate is handed
	/// to the zoom helper.
	/// </summary>
	public void SetZoomRate(float rate) {
		_player.SetActive (true);
		_enemy.SetActive (true);

		cameraZoomHelper.zoomRate = rate;
	}

	// Private method.
	private void Clean() {
		if (myQuakeCamera.childCount > 0) {
			foreach (Transform child in myQuakeCamera) {
				Destroy(child.gameObject);
			}
		}

		if (myEnemy.childCount > 0) {
			foreach (Transform child in myEnemy) {
				Destroy(child.gameObject);
			}
		}

		if (myPlayer.childCount > 0) {
			foreach (Transform child in myPlayer) {
				Destroy(child.gameObject);
			}
		}

		if (myBackgroundB.childCount > 0) {
			foreach (Transform child in myBackgroundB) {
				Destroy(child.gameObject);
			}
		}

		if (myBackgroundF.childCount > 0) {
			foreach (Transform child in myBackgroundF) {
				Destroy(child.gameObject);
			}
		}
		
		Animation animationIncomponnet = gameObject.GetComponent<Animation>();
		if (animationIncomponnet != null)
			Destroy(animationIncomponnet);


	}
}
