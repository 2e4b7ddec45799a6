// Stand-in for uniSWF: display list, movie clips with frames and labels played in the frame loop, and the stage behaviour (no drawing).
using System.Collections.Generic;
using pumpkin.events;
using UnityEngine;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		public string name;

		public DisplayObjectContainer parent;

		public float alpha { get; set; }

		public bool visible { get; set; }

		public DisplayObject()
		{
			alpha = 1f;
			visible = true;
		}

		protected override EventDispatcher bubbleParent
		{
			get { return parent; }
		}
	}

	public class DisplayObjectContainer : DisplayObject
	{
		protected readonly List<DisplayObject> children = new List<DisplayObject>();

		public DisplayObject addChild(DisplayObject child)
		{
			if (child.parent != null)
			{
				child.parent.removeChild(child);
			}
			children.Add(child);
			child.parent = this;
			return child;
		}

		public DisplayObject removeChild(DisplayObject child)
		{
			if (children.Remove(child))
			{
				child.parent = null;
			}
			return child;
		}

		public virtual DisplayObject getChildByName(string name)
		{
			return children.Find(c => c.name == name);
		}

		/// <summary>
		/// Advances every movie clip under this container by one frame.
		/// </summary>
		internal void advanceChildren()
		{
			foreach (DisplayObject child in children.ToArray())
			{
				MovieClip clip = child as MovieClip;
				if (clip != null && clip.parent == this)
				{
					clip.advance();
				}
			}
		}
	}

	/// <summary>
	/// The root of a display list; MovieClipBehaviour advances it once per frame.
	/// </summary>
	public class Stage : DisplayObjectContainer
	{
	}

	/// <summary>
	/// A timeline of totalFrames frames (numbered from 1) with named labels; as in Flash, a clip
	/// plays from the start until it is stopped. A playing clip moves
	/// one frame per engine frame and, when looping, starts over after the last. Landing on a
	/// labelled frame runs that label's frame scripts and dispatches a bubbling event named after
	/// the label; reaching the last frame while playing dispatches COMPLETE; every frame dispatches
	/// ENTER_FRAME. There is no swf art here: a clip loaded from a path has DefaultFrames frames
	/// and no labels until addLabel sets them, and asking it for a missing child gives a blank
	/// child clip of that name, as a placeholder.
	/// </summary>
	public class MovieClip : DisplayObjectContainer
	{
		public static int DefaultFrames = 30;

		public bool looping = true;

		public Color colorTransform = Color.white;

		private int frame = 1;

		private int frameCount = DefaultFrames;

		private bool playing = true;

		private readonly Dictionary<string, int> labels = new Dictionary<string, int>();

		private readonly Dictionary<string, List<CEventHandler>> frameScripts = new Dictionary<string, List<CEventHandler>>();

		private Graphics _graphics;

		/// <summary>
		/// path is "file.swf:symbol".
		/// </summary>
		public MovieClip(string path)
		{
		}

		public int totalFrames
		{
			get { return frameCount; }
		}

		/// <summary>
		/// Setting it goes to that frame and keeps playing or stopped as before.
		/// </summary>
		public int currentFrame
		{
			get { return frame; }
			set { enterFrame(value); }
		}

		/// <summary>
		/// The label of the current frame or the nearest labelled frame before it; null if none.
		/// </summary>
		public string currentLabel
		{
			get
			{
				string label = null;
				int labelFrame = 0;
				foreach (KeyValuePair<string, int> pair in labels)
				{
					if (pair.Value <= frame && pair.Value > labelFrame)
					{
						label = pair.Key;
						labelFrame = pair.Value;
					}
				}
				return label;
			}
		}

		public Graphics graphics
		{
			get
			{
				if (_graphics == null)
				{
					_graphics = new Graphics();
				}
				return _graphics;
			}
		}

		/// <summary>
		/// Names a frame; a frame past the end lengthens the timeline.
		/// </summary>
		public void addLabel(string label, int frameNumber)
		{
			labels[label] = frameNumber;
			if (frameNumber > frameCount)
			{
				frameCount = frameNumber;
			}
		}

		public void addFrameScript(string label, CEventHandler script)
		{
			List<CEventHandler> list;
			if (!frameScripts.TryGetValue(label, out list))
			{
				list = new List<CEventHandler>();
				frameScripts[label] = list;
			}
			list.Add(script);
		}

		public override DisplayObject getChildByName(string name)
		{
			DisplayObject child = base.getChildByName(name);
			if (child == null)
			{
				MovieClip blank = new MovieClip(null);
				blank.name = name;
				child = addChild(blank);
			}
			return child;
		}

		public void play()
		{
			playing = true;
		}

		public void stop()
		{
			playing = false;
		}

		public void playAll()
		{
			playing = true;
			foreach (DisplayObject child in children.ToArray())
			{
				MovieClip clip = child as MovieClip;
				if (clip != null)
				{
					clip.playAll();
				}
			}
		}

		public void stopAll()
		{
			playing = false;
			foreach (DisplayObject child in children.ToArray())
			{
				MovieClip clip = child as MovieClip;
				if (clip != null)
				{
					clip.stopAll();
				}
			}
		}

		public void gotoAndPlay(int frameNumber)
		{
			playing = true;
			enterFrame(frameNumber);
		}

		public void gotoAndPlay(string label)
		{
			playing = true;
			enterFrame(label);
		}

		public void gotoAndStop(int frameNumber)
		{
			playing = false;
			enterFrame(frameNumber);
		}

		public void gotoAndStop(string label)
		{
			playing = false;
			enterFrame(label);
		}

		public void setColorTransformChildren(Color color)
		{
			colorTransform = color;
			foreach (DisplayObject child in children.ToArray())
			{
				MovieClip clip = child as MovieClip;
				if (clip != null)
				{
					clip.setColorTransformChildren(color);
				}
			}
		}

		internal void advance()
		{
			if (playing)
			{
				if (frame < frameCount)
				{
					enterFrame(frame + 1);
				}
				else if (looping)
				{
					enterFrame(1);
				}
				else
				{
					playing = false;
				}
			}
			dispatchEvent(new CEvent(CEvent.ENTER_FRAME));
			advanceChildren();
		}

		/// <summary>
		/// An unknown label leaves the clip where it is.
		/// </summary>
		private void enterFrame(string label)
		{
			int frameNumber;
			if (labels.TryGetValue(label, out frameNumber))
			{
				enterFrame(frameNumber);
			}
		}

		private void enterFrame(int frameNumber)
		{
			frame = Mathf.Clamp(frameNumber, 1, frameCount);
			int landed = frame;
			foreach (KeyValuePair<string, int> pair in new List<KeyValuePair<string, int>>(labels))
			{
				if (pair.Value != landed)
				{
					continue;
				}
				List<CEventHandler> scripts;
				if (frameScripts.TryGetValue(pair.Key, out scripts))
				{
					foreach (CEventHandler script in scripts.ToArray())
					{
						CEvent e = new CEvent(pair.Key);
						e.target = this;
						e.currentTarget = this;
						script(e);
					}
				}
				dispatchEvent(new CEvent(pair.Key, true));
			}
			if (playing && landed == frameCount)
			{
				dispatchEvent(new CEvent(CEvent.COMPLETE));
			}
		}
	}

	/// <summary>
	/// Keeps what is drawn into a clip; nothing is rendered.
	/// </summary>
	public class Graphics
	{
		public readonly List<Texture> textures = new List<Texture>();

		public readonly List<Rect> rects = new List<Rect>();

		public void drawRectUV(Texture texture, Rect uv, Rect rect)
		{
			textures.Add(texture);
			rects.Add(rect);
		}
	}

	/// <summary>
	/// The component that owns a stage and advances its clips each frame.
	/// </summary>
	public class MovieClipBehaviour : MonoBehaviour
	{
		// there from the start, for a clip added while its object is still inactive
		public Stage stage = new Stage();

		void Update()
		{
			if (stage != null)
			{
				stage.advanceChildren();
			}
		}
	}
}
