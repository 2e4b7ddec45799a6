/*
 * Builds a Spine region attachment from a named region of an atlas asset. It is scaled to 55% of
 * the region's original size and placed at one of two fixed positions and rotations, chosen by the
 * side flag.
 */
using UnityEngine;
using Spine;

public class AttachmentLoader{
    public AttachmentLoader(){
    }

    public Spine.RegionAttachment GetAttachment(AtlasAsset atlasAsset, string attachmentName, bool isRight) {
        return GetRegionAttachment(atlasAsset,attachmentName, isRight);
    }

	private Spine.RegionAttachment GetRegionAttachment(AtlasAsset atlasAsset,string attachmentName,bool isRight){
        Spine.RegionAttachment regionAttachment = new Spine.AtlasAttachmentLoader(new Spine.Atlas[] { atlasAsset.GetAtlas() }).NewRegionAttachment(null, attachmentName, attachmentName);

        regionAttachment.Width = regionAttachment.RegionOriginalWidth * 0.55f;
		regionAttachment.Height = regionAttachment.RegionOriginalHeight * 0.55f;
		if(isRight){
			regionAttachment.x = 61.259f;
			regionAttachment.y = 43.4115f;
			regionAttachment.Rotation = 2.84f;
		}else{
			regionAttachment.x = 13.5905f;
			regionAttachment.y = 29.37f;
			regionAttachment.Rotation = 2.67f;
		}
		// UpdateOffset recomputes the quad's vertex offsets from the size, position and rotation
		// set above, so it must come after them or the new values are not drawn.
		regionAttachment.UpdateOffset();
		return regionAttachment;
	}
}
