// Stand-in for the Spine runtime (spine-csharp): Skeleton, Bone and BoneData, holding bone rotations and the skin name.
using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// A skeleton of bones with a skin. The art is blank, so it has no slots and any skin name is taken.
	/// </summary>
	public class Skeleton {
		public List<Bone> bones = new List<Bone>();
		public string skin;

		/// <summary>Keeps the skin name (null means no skin).</summary>
		public void SetSkin (string skinName) {
			skin = skinName;
		}

		/// <summary>Puts the bones and the slots back in their setup pose.</summary>
		public void SetToSetupPose () {
			SetBonesToSetupPose();
			SetSlotsToSetupPose();
		}

		public void SetBonesToSetupPose () {
			foreach (Bone bone in bones)
				bone.rotation = bone.data.rotation;
		}

		public void SetSlotsToSetupPose () {
			// Blank art has no slots, so there is nothing to put back.
		}
	}

	/// <summary>A bone of a skeleton: its setup data and its current rotation in degrees.</summary>
	public class Bone {
		public BoneData data;
		public float rotation;

		public Bone (BoneData data) {
			this.data = data;
			rotation = data.rotation;
		}
	}

	/// <summary>The setup pose of a bone.</summary>
	public class BoneData {
		public string name;
		public float rotation;

		public BoneData (string name) {
			this.name = name;
		}
	}

	/// <summary>An event fired by a timeline. Blank art fires none.</summary>
	public class Event {
	}
}
