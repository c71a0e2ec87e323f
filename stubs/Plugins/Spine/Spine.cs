// Stand-in for the Spine runtime: plain holders for atlases, skeletons, slots and attachments; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AtlasRegion
	{
		public string name;
		public int originalWidth;
		public int originalHeight;
	}

	public class Atlas
	{
		public List<AtlasRegion> regions = new List<AtlasRegion>();
	}

	public class Skin
	{
	}

	[Serializable]
	public class Attachment
	{
		public string Name;
	}

	[Serializable]
	public class RegionAttachment : Attachment
	{
		public float Width;
		public float Height;
		public float RegionOriginalWidth;
		public float RegionOriginalHeight;
		public Color color = Color.white;

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public void UpdateOffset()
		{
			// The offsets only place the drawn quad; nothing is drawn here.
		}
	}

	public class AtlasAttachmentLoader
	{
		readonly Atlas[] atlasArray;

		public AtlasAttachmentLoader(params Atlas[] atlasArray)
		{
			this.atlasArray = atlasArray;
		}

		public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
		{
			foreach (Atlas atlas in atlasArray)
			{
				AtlasRegion region = atlas.regions.Find(r => r.name == path);
				// Only the name and original size are filled in; Spine's loader also takes the
				// region's offsets, size and UVs.
				if (region != null)
					return new RegionAttachment { Name = name, RegionOriginalWidth = region.originalWidth, RegionOriginalHeight = region.originalHeight };
			}
			throw new ArgumentException("Region not found in atlas: " + path);
		}
	}

	[Serializable]
	public class Slot
	{
		public string name;
		public Attachment Attachment;
	}

	[Serializable]
	public class Skeleton
	{
		public List<Slot> slots = new List<Slot>();

		public Slot FindSlot(string slotName)
		{
			return slots.Find(s => s.name == slotName);
		}
	}
}

namespace Spine.Unity
{
	public class SpineSlot : Attribute
	{
	}

	public class SpineAtlasRegion : Attribute
	{
	}

	public class AtlasAsset : ScriptableObject
	{
		public Atlas atlas = new Atlas();

		public Atlas GetAtlas()
		{
			return atlas;
		}
	}

	public class SkeletonDataAsset : ScriptableObject
	{
		public float scale = 0.01f;
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public Skeleton skeleton = new Skeleton();
	}

	public class SkeletonUtilityBone : MonoBehaviour
	{
		public enum Mode { Follow, Override }

		public Mode mode;
	}
}

namespace Spine.Unity.Modules
{
	public class SpriteAttacher : MonoBehaviour
	{
		[SpineSlot]
		public string slot;
		/// <summary>
		/// The attachment is given directly here, whereas Spine's SpriteAttacher builds it from a
		/// Sprite.
		/// </summary>
		public Attachment attachment = new RegionAttachment();

		public void Attach()
		{
			Slot target = FindSlot();
			if (target != null)
				target.Attachment = attachment;
		}

		public void Detach()
		{
			Slot target = FindSlot();
			if (target != null && target.Attachment == attachment)
				target.Attachment = null;
		}

		Slot FindSlot()
		{
			SkeletonRenderer skeletonRenderer = GetComponentInParent<SkeletonRenderer>();
			return skeletonRenderer == null ? null : skeletonRenderer.skeleton.FindSlot(slot);
		}
	}
}
