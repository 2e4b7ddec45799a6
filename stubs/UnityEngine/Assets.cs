// Part of the Unity engine stand-in: rendering, animation and physics types; they only hold what is set on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { MiddleCenter = 4 }
	public enum SpriteMeshType { FullRect, Tight }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Only the size is read from the image: nothing is drawn.
		internal static Texture2D FromFile(string path)
		{
			Texture2D t = new Texture2D(2, 2);
			t.LoadImage(File.ReadAllBytes(path));
			return t;
		}

		public bool LoadImage(byte[] data)
		{
			// Only a PNG's size is read; Unity's LoadImage also decodes JPG and loads the pixels,
			// while here other data returns false and keeps the old size.
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depth)
		{
			return new RenderTexture(width, height, depth);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = pivot;
			s.name = texture != null ? texture.name : "";
			return s;
		}

		/// <summary>
		/// pixelsPerUnit is ignored here; in Unity it sets the sprite's world size.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return Create(texture, rect, pivot);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Unity returns null for a shader it cannot find; here any name gives one, the same
			// object each time.
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public static void WarmupAllShaders()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_props = new Dictionary<string, object>(source.m_props);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return Get("_Color", Color.white); } set { SetColor("_Color", value); } }

		T Get<T>(string name, T fallback)
		{
			object v;
			return m_props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		public void SetColor(string name, Color c) { m_props[name] = c; }
		public void SetFloat(string name, float f) { m_props[name] = f; }
		public void SetTexture(string name, Texture t) { m_props[name] = t; }
		public void SetVector(string name, Vector4 v) { m_props[name] = v; }

		internal override Object CloneAsset()
		{
			Material m = new Material(this);
			m.name = name + "(Clone)";
			return m;
		}
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// As in Unity, reading material gives the renderer its own (here a blank one when none is set).
		public Material material
		{
			get
			{
				if (sharedMaterial == null)
				{
					sharedMaterial = new Material((Shader)null);
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; }
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();

		public Camera()
		{
			s_cameras.Add(this);
		}

		// The first enabled camera tagged MainCamera, else the first enabled one.
		public static Camera main
		{
			get
			{
				// Unity returns null when no enabled camera is tagged MainCamera; this stub falls
				// back to the first enabled camera.
				Camera first = null;
				s_cameras.RemoveAll(c => c.m_destroyed);
				foreach (Camera c in s_cameras)
				{
					if (c.m_gameObject == null || !c.isActiveAndEnabled)
					{
						continue;
					}
					if (c.tag == "MainCamera")
					{
						return c;
					}
					if (first == null)
					{
						first = c;
					}
				}
				return first;
			}
		}

		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		// Orthographic mapping over the whole screen: the camera sees orthographicSize above and below its position.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = transform.InverseTransformPoint(p);
			float h = orthographicSize;
			float w = h * Screen.width / Screen.height;
			return new Vector3((v.x / w + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = orthographicSize;
			float w = h * Screen.width / Screen.height;
			Vector3 origin = transform.TransformPoint(new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, 0f));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}

	public class AnimationClip : Object
	{
	}

	// Holds its clips; nothing is animated.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();

		public void AddClip(AnimationClip clip, string newName)
		{
			m_clips[newName] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip clip;
			return m_clips.TryGetValue(name, out clip) ? clip : null;
		}

		public bool Play(string name)
		{
			return m_clips.ContainsKey(name);
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float gravityModifier { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	// No physics: a ray hits the collider of the object under the host's finger, if it has one.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			hit.collider = Input.s_under != null && Input.s_under.activeInHierarchy ? Input.s_under.GetComponent<Collider>() : null;
			return hit.collider != null && hit.collider.enabled;
		}
	}

	// Layers are project settings: the built-in names keep their numbers, any other name gets the next free one.
	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string name)
		{
			// Unity returns -1 for a name the project does not define; here that happens only for
			// an empty name or once 32 names exist.
			int i = names.IndexOf(name);
			if (i < 0 && !string.IsNullOrEmpty(name) && names.Count < 32)
			{
				names.Add(name);
				i = names.Count - 1;
			}
			return i;
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			// Unity deletes cached asset bundles; nothing is deleted here.
			return true;
		}
	}
}
