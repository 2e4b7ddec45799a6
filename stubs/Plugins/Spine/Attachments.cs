// Stand-in for the Spine runtime: attachments, the atlas text reader and the atlas attachment loader (no textures, no drawing).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Attachment
	{
		public Attachment(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// A rectangle of an atlas region placed on a bone: x and y are the center, Rotation in
	/// degrees. UpdateOffset computes its four corners from those.
	/// </summary>
	public class RegionAttachment : Attachment
	{
		public float x;

		public float y;

		public float Rotation;

		public float ScaleX = 1f;

		public float ScaleY = 1f;

		public float Width;

		public float Height;

		public float RegionWidth;

		public float RegionHeight;

		public float RegionOriginalWidth;

		public float RegionOriginalHeight;

		/// <summary>
		/// Corners as x,y pairs: bottom left, top left, top right, bottom right.
		/// </summary>
		public readonly float[] Offset = new float[8];

		public RegionAttachment(string name) : base(name)
		{
		}

		public void UpdateOffset()
		{
			float halfWidth = Width * ScaleX / 2f;
			float halfHeight = Height * ScaleY / 2f;
			double radians = Rotation * Math.PI / 180.0;
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			float[] corners = { -halfWidth, -halfHeight, -halfWidth, halfHeight, halfWidth, halfHeight, halfWidth, -halfHeight };
			for (int i = 0; i < 8; i += 2)
			{
				Offset[i] = corners[i] * cos - corners[i + 1] * sin + x;
				Offset[i + 1] = corners[i] * sin + corners[i + 1] * cos + y;
			}
		}
	}

	/// <summary>
	/// Makes region attachments from the regions of its atlases.
	/// </summary>
	public class AtlasAttachmentLoader
	{
		private readonly Atlas[] atlasArray;

		public AtlasAttachmentLoader(params Atlas[] atlasArray)
		{
			this.atlasArray = atlasArray;
		}

		/// <summary>
		/// Null when no atlas holds a region named path.
		/// </summary>
		public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
		{
			foreach (Atlas atlas in atlasArray)
			{
				AtlasRegion region = atlas.FindRegion(path);
				if (region == null)
				{
					continue;
				}
				RegionAttachment attachment = new RegionAttachment(name);
				attachment.RegionWidth = region.width;
				attachment.RegionHeight = region.height;
				attachment.RegionOriginalWidth = region.originalWidth;
				attachment.RegionOriginalHeight = region.originalHeight;
				return attachment;
			}
			return null;
		}
	}

	public class AtlasRegion
	{
		public string name;

		public int x;

		public int y;

		public int width;

		public int height;

		public int originalWidth;

		public int originalHeight;

		public bool rotate;
	}

	/// <summary>
	/// The regions of a Spine atlas text: pages are separated by blank lines and start with the
	/// image name and page settings; each region is a name line followed by "key: values" lines.
	/// </summary>
	public class Atlas
	{
		private readonly List<AtlasRegion> regions = new List<AtlasRegion>();

		// Built with no atlas text (no Spine art): every region asked for is a blank 1 by 1 one.
		private readonly bool blank;

		public Atlas(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				blank = true;
				return;
			}
			bool pageNext = true;
			AtlasRegion region = null;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0)
				{
					pageNext = true;
					continue;
				}
				if (pageNext)
				{
					pageNext = false;
					region = null;
					continue;
				}
				int colon = line.IndexOf(':');
				if (colon < 0)
				{
					region = new AtlasRegion { name = line };
					regions.Add(region);
					continue;
				}
				if (region == null)
				{
					continue;
				}
				string key = line.Substring(0, colon).Trim();
				string[] values = line.Substring(colon + 1).Split(',');
				int first;
				int second = 0;
				int.TryParse(values[0].Trim(), out first);
				if (values.Length > 1)
				{
					int.TryParse(values[1].Trim(), out second);
				}
				switch (key)
				{
				case "rotate":
					region.rotate = values[0].Trim() == "true";
					break;
				case "xy":
					region.x = first;
					region.y = second;
					break;
				case "size":
					region.width = first;
					region.height = second;
					if (region.originalWidth == 0)
					{
						region.originalWidth = first;
						region.originalHeight = second;
					}
					break;
				case "orig":
					region.originalWidth = first;
					region.originalHeight = second;
					break;
				}
			}
		}

		public AtlasRegion FindRegion(string name)
		{
			AtlasRegion found = regions.Find(r => r.name == name);
			return found == null && blank ? new AtlasRegion { name = name, width = 1, height = 1, originalWidth = 1, originalHeight = 1 } : found;
		}
	}
}
