// Stand-in for the Spine runtime's Unity components (SkeletonRenderer, SkeletonAnimation, SkeletonDataAsset, AtlasAsset): no drawing.
using Spine;
using UnityEngine;

/// <summary>
/// Holds the skeleton built from its data asset. With no data asset the skeleton is blank, so the
/// scripts run without Spine art.
/// </summary>
public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;

	public Skeleton skeleton;

	public virtual void Awake()
	{
		Reset();
	}

	public virtual void Reset()
	{
		SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
		skeleton = new Skeleton(data ?? new SkeletonData());
	}

	/// <summary>
	/// The engine's renderer builds the mesh here; nothing is drawn in this stand-in.
	/// </summary>
	public virtual void LateUpdate()
	{
	}
}

/// <summary>
/// Advances its AnimationState by Time.deltaTime times timeScale each frame, which fires the
/// animations' Start, Event, Complete and End callbacks, then raises the bone-update events.
/// </summary>
public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
{
	public bool loop;

	public float timeScale = 1f;

	public Spine.AnimationState state;

	[SerializeField]
	private string _animationName;

	public event UpdateBonesDelegate UpdateLocal;

	public event UpdateBonesDelegate UpdateWorld;

	public event UpdateBonesDelegate UpdateComplete;

	/// <summary>
	/// The animation on track 0. Setting a new name plays it with the loop flag; an empty name
	/// clears the track.
	/// </summary>
	public string AnimationName
	{
		get
		{
			if (state == null)
			{
				return _animationName;
			}
			TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (value == AnimationName)
			{
				return;
			}
			_animationName = value;
			if (state == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(value))
			{
				state.ClearTrack(0);
			}
			else
			{
				state.SetAnimation(0, value, loop);
			}
		}
	}

	public override void Reset()
	{
		base.Reset();
		state = new Spine.AnimationState(new AnimationStateData(skeleton.Data));
		if (!string.IsNullOrEmpty(_animationName))
		{
			state.SetAnimation(0, _animationName, loop);
		}
	}

	protected virtual void Update()
	{
		if (state == null)
		{
			return;
		}
		float deltaTime = Time.deltaTime * timeScale;
		skeleton.Update(deltaTime);
		state.Update(deltaTime);
		if (UpdateLocal != null)
		{
			UpdateLocal(this);
		}
		skeleton.UpdateWorldTransform();
		if (UpdateWorld != null)
		{
			UpdateWorld(this);
			skeleton.UpdateWorldTransform();
		}
		if (UpdateComplete != null)
		{
			UpdateComplete(this);
		}
	}
}

/// <summary>
/// The skeleton JSON and its atlases; the parsed data is kept until Reset.
/// </summary>
public class SkeletonDataAsset : UnityEngine.Object
{
	public AtlasAsset[] atlasAssets = new AtlasAsset[0];

	public TextAsset skeletonJSON;

	public float scale = 1f;

	private SkeletonData skeletonData;

	public void Reset()
	{
		skeletonData = null;
	}

	/// <summary>
	/// Null when no JSON is set.
	/// </summary>
	public SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData == null && skeletonJSON != null && !string.IsNullOrEmpty(skeletonJSON.text))
		{
			skeletonData = SkeletonData.FromJson(skeletonJSON.text, scale);
		}
		return skeletonData;
	}
}

/// <summary>
/// An atlas text file; the parsed atlas is kept until Reset.
/// </summary>
public class AtlasAsset : UnityEngine.Object
{
	public TextAsset atlasFile;

	private Atlas atlas;

	public void Reset()
	{
		atlas = null;
	}

	/// <summary>
	/// Without an atlas file the atlas is empty.
	/// </summary>
	public Atlas GetAtlas()
	{
		if (atlas == null)
		{
			atlas = new Atlas(atlasFile != null ? atlasFile.text : null);
		}
		return atlas;
	}
}
