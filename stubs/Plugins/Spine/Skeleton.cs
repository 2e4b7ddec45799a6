// Stand-in for the Spine runtime: skeleton data read from the Spine JSON, skeletons and their slots (no bone posing, no drawing).
using System;
using System.Collections.Generic;
using LitJson;

namespace Spine
{
	/// <summary>
	/// One instance of a SkeletonData: its slots with their current attachments, tint and flip.
	/// Bones are not posed here, since nothing is drawn.
	/// </summary>
	public class Skeleton
	{
		public float R = 1f;

		public float G = 1f;

		public float B = 1f;

		public float A = 1f;

		public bool FlipX;

		public float Time;

		private readonly List<Slot> slots = new List<Slot>();

		public Skeleton(SkeletonData data)
		{
			Data = data;
			foreach (SlotData slotData in data.slots)
			{
				Slot slot = new Slot(slotData.Name);
				if (slotData.AttachmentName != null)
				{
					slot.Attachment = data.defaultSkin.GetAttachment(slotData.Name, slotData.AttachmentName);
				}
				slots.Add(slot);
			}
		}

		public SkeletonData Data { get; private set; }

		public void Update(float delta)
		{
			Time += delta;
		}

		public Slot FindSlot(string slotName)
		{
			return slots.Find(s => s.Name == slotName);
		}

		/// <summary>
		/// A null name empties the slot; otherwise the attachment comes from the default skin.
		/// </summary>
		public void SetAttachment(string slotName, string attachmentName)
		{
			Slot slot = FindSlot(slotName);
			if (slot == null)
			{
				throw new ArgumentException("Slot not found: " + slotName);
			}
			Attachment attachment = null;
			if (attachmentName != null)
			{
				attachment = Data.defaultSkin.GetAttachment(slotName, attachmentName);
				if (attachment == null)
				{
					throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot: " + slotName);
				}
			}
			slot.Attachment = attachment;
		}

		// Bone transforms only feed the mesh, which is not built here, so these have nothing to do.
		public void SetBonesToSetupPose()
		{
		}

		public void UpdateCache()
		{
		}

		public void UpdateWorldTransform()
		{
		}
	}

	public class Slot
	{
		public readonly string Name;

		public Attachment Attachment;

		public Slot(string name)
		{
			Name = name;
		}
	}

	public class SlotData
	{
		public string Name;

		public string AttachmentName;
	}

	public class Skin
	{
		public readonly string Name;

		private readonly Dictionary<string, Attachment> attachments = new Dictionary<string, Attachment>();

		public Skin(string name)
		{
			Name = name;
		}

		public void AddAttachment(string slotName, string name, Attachment attachment)
		{
			attachments[slotName + "\n" + name] = attachment;
		}

		public Attachment GetAttachment(string slotName, string name)
		{
			Attachment attachment;
			return attachments.TryGetValue(slotName + "\n" + name, out attachment) ? attachment : null;
		}
	}

	/// <summary>
	/// Slots, default skin, events and animations of a skeleton. Built with no JSON (no Spine art),
	/// it is blank: any animation name asked for is taken to exist and lasts DefaultDuration
	/// seconds, with no timeline events.
	/// </summary>
	public class SkeletonData
	{
		public static float DefaultDuration = 1f;

		internal readonly List<SlotData> slots = new List<SlotData>();

		internal Skin defaultSkin = new Skin("default");

		private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		private bool blank = true;

		public Animation FindAnimation(string animationName)
		{
			if (string.IsNullOrEmpty(animationName))
			{
				return null;
			}
			Animation animation;
			if (!animations.TryGetValue(animationName, out animation) && blank)
			{
				animation = new Animation(animationName, DefaultDuration, new List<Event>());
				animations[animationName] = animation;
			}
			return animation;
		}

		/// <summary>
		/// Reads the Spine JSON: slots, the default skin's attachments, event defaults, and each
		/// animation with its events and a duration equal to its last key time. Scale applies to
		/// region attachments' placement.
		/// </summary>
		public static SkeletonData FromJson(string json, float scale)
		{
			JsonData root = JsonMapper.ToObject(json);
			SkeletonData data = new SkeletonData();
			data.blank = false;
			if (Has(root, "slots"))
			{
				foreach (JsonData s in Items(root["slots"]))
				{
					data.slots.Add(new SlotData { Name = (string)s["name"], AttachmentName = Has(s, "attachment") ? (string)s["attachment"] : null });
				}
			}
			if (Has(root, "skins"))
			{
				JsonData skins = root["skins"];
				JsonData skin = null;
				if (skins.IsArray)
				{
					foreach (JsonData s in Items(skins))
					{
						if (Has(s, "name") && (string)s["name"] == "default" && Has(s, "attachments"))
						{
							skin = s["attachments"];
						}
					}
				}
				else if (Has(skins, "default"))
				{
					skin = skins["default"];
				}
				if (skin != null)
				{
					foreach (string slotName in skin.Keys)
					{
						foreach (string name in skin[slotName].Keys)
						{
							data.defaultSkin.AddAttachment(slotName, name, ReadAttachment(name, skin[slotName][name], scale));
						}
					}
				}
			}
			Dictionary<string, EventData> events = new Dictionary<string, EventData>();
			if (Has(root, "events"))
			{
				foreach (string name in root["events"].Keys)
				{
					JsonData e = root["events"][name];
					EventData eventData = new EventData(name);
					eventData.Int = (int)Number(e, "int", 0f);
					eventData.Float = Number(e, "float", 0f);
					eventData.String = Has(e, "string") ? (string)e["string"] : null;
					events[name] = eventData;
				}
			}
			if (Has(root, "animations"))
			{
				foreach (string name in root["animations"].Keys)
				{
					JsonData a = root["animations"][name];
					List<Event> timeline = new List<Event>();
					if (Has(a, "events"))
					{
						foreach (JsonData k in Items(a["events"]))
						{
							string eventName = (string)k["name"];
							EventData eventData;
							if (!events.TryGetValue(eventName, out eventData))
							{
								eventData = new EventData(eventName);
							}
							Event e = new Event(eventData, Number(k, "time", 0f));
							e.Int = (int)Number(k, "int", eventData.Int);
							e.Float = Number(k, "float", eventData.Float);
							e.String = Has(k, "string") ? (string)k["string"] : eventData.String;
							timeline.Add(e);
						}
					}
					timeline.Sort((x, y) => x.Time.CompareTo(y.Time));
					data.animations[name] = new Animation(name, LastTime(a), timeline);
				}
			}
			return data;
		}

		private static Attachment ReadAttachment(string name, JsonData map, float scale)
		{
			string type = Has(map, "type") ? (string)map["type"] : "region";
			if (Has(map, "name"))
			{
				name = (string)map["name"];
			}
			if (type != "region")
			{
				return new Attachment(name);
			}
			RegionAttachment region = new RegionAttachment(name);
			region.x = Number(map, "x", 0f) * scale;
			region.y = Number(map, "y", 0f) * scale;
			region.Rotation = Number(map, "rotation", 0f);
			region.ScaleX = Number(map, "scaleX", 1f);
			region.ScaleY = Number(map, "scaleY", 1f);
			region.Width = Number(map, "width", 32f) * scale;
			region.Height = Number(map, "height", 32f) * scale;
			region.UpdateOffset();
			return region;
		}

		/// <summary>
		/// The largest "time" found anywhere under the animation's timelines.
		/// </summary>
		private static float LastTime(JsonData node)
		{
			float last = 0f;
			if (node.IsObject)
			{
				foreach (string key in node.Keys)
				{
					last = Math.Max(last, key == "time" ? Number(node, key, 0f) : LastTime(node[key]));
				}
			}
			else if (node.IsArray)
			{
				foreach (JsonData item in Items(node))
				{
					last = Math.Max(last, LastTime(item));
				}
			}
			return last;
		}

		private static bool Has(JsonData node, string key)
		{
			return node != null && node.IsObject && node.Keys.Contains(key) && node[key] != null;
		}

		private static IEnumerable<JsonData> Items(JsonData array)
		{
			for (int i = 0; i < array.Count; i++)
			{
				yield return array[i];
			}
		}

		private static float Number(JsonData node, string key, float defaultValue)
		{
			if (!Has(node, key))
			{
				return defaultValue;
			}
			JsonData value = node[key];
			if (value.IsDouble)
			{
				return (float)(double)value;
			}
			if (value.IsInt)
			{
				return (int)value;
			}
			if (value.IsLong)
			{
				return (long)value;
			}
			return defaultValue;
		}
	}
}
