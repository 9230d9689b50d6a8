// Stand-in for the Spine runtime (spine-csharp): Animation's key search, CurveTimeline and AnimationState's queue.
using System.Collections.Generic;

namespace Spine {
	public class Animation {
		/// <summary>
		/// Frames are laid out <paramref name="step"/> values each, the first value being the frame's time.
		/// Returns the index of the first value of the first frame whose time is greater than target
		/// (the frame count times step when there is none).
		/// </summary>
		internal static int binarySearch (float[] values, float target, int step) {
			int low = 0;
			int high = values.Length / step;
			while (low < high) {
				int middle = (low + high) / 2;
				if (values[middle * step] > target)
					high = middle;
				else
					low = middle + 1;
			}
			return low * step;
		}
	}

	/// <summary>A timeline with one curve between each pair of keys. Only linear curves are kept.</summary>
	public abstract class CurveTimeline {
		private int frameCount;

		public CurveTimeline (int frameCount) {
			this.frameCount = frameCount;
		}

		public int FrameCount {
			get { return frameCount; }
		}

		/// <summary>Eases percent (0 to 1) along the curve leaving key frameIndex; linear keeps it.</summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			return percent;
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}

	/// <summary>An animation queued on a track.</summary>
	public class TrackEntry {
		public int trackIndex;
		public string animationName;
		public bool loop;
		public float delay;
	}

	/// <summary>Keeps the animations queued on the tracks, in the order they were added.</summary>
	public class AnimationState {
		private List<TrackEntry> entries = new List<TrackEntry>();

		public TrackEntry AddAnimation (int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry entry = new TrackEntry();
			entry.trackIndex = trackIndex;
			entry.animationName = animationName;
			entry.loop = loop;
			entry.delay = delay;
			entries.Add(entry);
			return entry;
		}
	}
}
