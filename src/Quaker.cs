/*
 * QuakeFactory attaches a self-removing Quaker with preset or custom settings. Quaker moves the
 * object's local position around where it stood at Start, with an amplitude that shrinks to zero
 * over lifeTime seconds. It then restores that position, fires its callback once and removes
 * itself. One quake at a time per object.
 */
using UnityEngine;
using System.Collections.Generic;

public static class QuakeFactory
{
	/// <summary>
	/// Each preset holds lifeTime, speedX, speedY, sizeX and sizeY, in that order. NONE is empty
	/// and is never indexed, because CreateQuake returns before the lookup.
	/// </summary>
	static Dictionary<EasyQuakeType, float[]> parameters;



	static QuakeFactory() {
		var dict = new Dictionary<EasyQuakeType, float[]>();
		dict.Add(EasyQuakeType.NONE,       new float[]{});
		dict.Add(EasyQuakeType.UP,         new float[]{0.3f,   0, 60,  20, 20});
		dict.Add(EasyQuakeType.UP_RIGHT,   new float[]{0.3f,  20, 20,  20, 20});
		dict.Add(EasyQuakeType.RIGHT,      new float[]{0.3f,  60,  0,  20, 20});
		dict.Add(EasyQuakeType.DOWN_RIGHT, new float[]{0.3f,  20,-20,  20, 20});
		dict.Add(EasyQuakeType.DOWN,       new float[]{0.3f,   0,-60,  20, 20});	
		dict.Add(EasyQuakeType.DOWN_LEFT,  new float[]{0.3f, -20,-20,  20, 20});
		dict.Add(EasyQuakeType.LEFT,       new float[]{0.3f, -60,  0,  20, 20});
		dict.Add(EasyQuakeType.UP_LEFT,    new float[]{0.3f, -20, 20,  20, 20});
		parameters = dict;
	}

	/// <summary>
	/// Gameobjectに揺れを付ける
	/// </summary>
	/// <param name="target">揺らすGameobject</param>
	/// <param name="quaketype">Quaketype.</param>
	/// <param name="onFinish">callback</param>
	public static void CreateQuake(GameObject target, EasyQuakeType quaketype, System.Action onFinish = null) {
		// An object that is already shaking gets no second quake, and the callback runs
		// immediately.
		if(target.GetComponent<Quaker>() != null) {
			if(onFinish != null) onFinish();
			return;
		}
		if(quaketype == EasyQuakeType.NONE) {
			if(onFinish != null) onFinish();
			return;
		}

		// quaketype must be one of the keys added in the static constructor.
		var param = parameters[quaketype];
		var quaker = target.AddComponent<Quaker>();
		quaker.quakeType = QuakeType.STRAIGHT_DOWN;
		quaker.autoDestruct = true;
		quaker.lifeTime = param[0];
		quaker.speedX   = param[1];
		quaker.speedY   = param[2];
		quaker.sizeX    = param[3];
		quaker.sizeY    = param[4];		
		// The callback waits for the quake to end only when an object named "Battle" exists.
		// Otherwise it runs at once while the shaking goes on.
		if(onFinish != null && GameObject.Find("Battle") != null) {
			quaker.onFinishedQuaking += delegate {
				onFinish();
			};
		}else if(onFinish != null){
			onFinish();
		}
	}

	/// <summary>
	/// Gameobjectに揺れを付ける
	/// </summary>
	/// <param name="target">揺らすGameobject</param>
	public static void CreateCustomQuake(GameObject target, float lifetime, float speedX, float speedY, float sizeX, float sizeY, System.Action onFinish = null) {
		// Same rules as CreateQuake, but with caller-given values in place of a preset.
		if(target.GetComponent<Quaker>() != null) {
			if(onFinish != null) onFinish();
			return;
		}
		var quaker = target.AddComponent<Quaker>();
		quaker.quakeType = QuakeType.STRAIGHT_DOWN;
		quaker.autoDestruct = true;
		quaker.lifeTime = lifetime;
		quaker.speedX   = speedX;
		quaker.speedY   = speedY;
		quaker.sizeX    = sizeX;
		quaker.sizeY    = sizeY;
		if(onFinish != null && GameObject.Find("Battle") != null) {
			quaker.onFinishedQuaking += delegate {
				onFinish();
			};
		}else if(onFinish != null) {
			onFinish();
		}
	}
}

/// <summary>
/// Easyに使えるQuakeだよーっ☆
///
/// <para>public event System.Action  onFinishedQuaking</para>
/// <para>public bool autoDestruct</para>
/// <para>public float lifeTime</para>
/// <para>public float speedX</para>
/// <para>public float speedY</para>
/// <para>public float sizeX</para>
/// <para>public float sizeY</para>
/// </summary>
public class Quaker : MonoBehaviour
{
	public event System.Action onFinishedQuaking;
	public bool       autoDestruct = true;
	public float      lifeTime     = 0.5f;
	public float      speedX       = 60f;
	public float      speedY       = 60f;
	public float      sizeX        = 20f;
	public float      sizeY        = 20f;
	public QuakeType  quakeType;
	private float timeCount;
	private float sizeXcache;
	private float sizeYcache;
	private float gradientX;
	private float gradientY;
	private Vector3 defaultPos;
	private float gradient;

	private System.Func<float, float> calcXFunc;
	private System.Func<float, float> calcYFunc;

	void Start () {
		// Offsets are added to the position captured here, so the object moves around where it
		// stood when the quake began.
		defaultPos = transform.localPosition;
		sizeXcache = sizeX;
		sizeYcache = sizeY;

		// With these gradients each factor equals 1 - t/lifeTime. For example, with lifeTime 0.3
		// and t 0.15 the amplitude is half of size.
		gradientX = sizeXcache / lifeTime;
		gradientY = sizeYcache / lifeTime;

		// All three quake types use the same linear decay.
		switch(quakeType) {
		case QuakeType.NORMAL:
			calcXFunc = t => (-gradientX * t + sizeXcache) / sizeXcache;
			calcYFunc = t => (-gradientY * t + sizeYcache) / sizeYcache;
			break;
		case QuakeType.CURVE_DOWN:
			calcXFunc = t => (-gradientX * t + sizeXcache) / sizeXcache;
			calcYFunc = t => (-gradientY * t + sizeYcache) / sizeYcache;
			break;
		case QuakeType.STRAIGHT_DOWN:
			calcXFunc = t => (-gradientX * t + sizeXcache) / sizeXcache;
			calcYFunc = t => (-gradientY * t + sizeYcache) / sizeYcache;
			break;
		}
	}

	void Update () {
		timeCount += Time.deltaTime;
		// Cosine shifted by pi/2 starts at zero like the sine, so both offsets begin at zero.
		// Speeds are radians per second, so 60 is about 9.5 cycles a second.
		var offsetX = Mathf.Cos(timeCount * speedX + Mathf.PI * 0.5f) * (sizeX * calcXFunc(timeCount));
		var offsetY = Mathf.Sin(timeCount * speedY)                   * (sizeY * calcYFunc(timeCount));
		var pos = defaultPos + new Vector3(offsetX, offsetY, 0);

		transform.localPosition = pos;

		// Once time passes lifeTime the object snaps back to its start position. The callback is
		// fired and cleared so it runs only once.
		if(timeCount > lifeTime) {
			transform.localPosition = defaultPos;
			if(onFinishedQuaking != null) {
				onFinishedQuaking();
				onFinishedQuaking = null;
			}
			if(autoDestruct) {
				Destroy(this);
			}
		}
	}
}
