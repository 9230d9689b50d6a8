using System.Collections.Generic;

namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base (frameCount) {
			// frames holds [time, angle] pairs, so key 3 sits at indices 6 and 7.
			frames = new float[frameCount << 1];
		}

		/** Sets the index of the bone that will be changed. */
		public int BoneIndex {
			set { boneIndex = value; }
			get { return boneIndex; }
		}

		/** The time in seconds and angle in degrees for each key frame. */
		public float[] Frames {
			set { frames = value; }
			get { return frames; }
		}

		/** Sets the time in seconds and the angle in degrees for the specified key frame. */
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// Past the last key the target is setup rotation plus the last angle; the change
				// is wrapped to [-180, 180] so the bone turns the short way, e.g. 350 becomes -10.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			// frameIndex is used as the next key's time index, with the previous key's angle at -1
			// and its time at -2.
			float prevFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// 0 at the previous key and 1 at the next, clamped then eased. With keys at 1.0 s and
			// 2.0 s and time 1.25: 1 - (-0.75 / -1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The key-to-key change is wrapped first, so 170 to -170 turns +20 rather than -340.
			float amount2 = frames[frameIndex + FRAME_VALUE] - prevFrameValue;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			// The change from the current bone rotation is wrapped again before alpha blending.
			amount2 = bone.data.rotation + (prevFrameValue + amount2 * percent) - bone.rotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
