// Stand-in for the spine-unity components: SkeletonRenderer, SkeletonAnimation and BoneFollower.
using UnityEngine;

/// <summary>Holds a skeleton. Each copy builds its own in Awake, so a clone never shares the prefab's.</summary>
public class SkeletonRenderer : MonoBehaviour {
	public Spine.Skeleton skeleton;

	protected virtual void Awake () {
		skeleton = new Spine.Skeleton();
	}
}

/// <summary>
/// Plays the animation named AnimationName: keeps its time, advanced by the frame time times
/// timeScale. A new name starts again at time 0.
/// </summary>
public class SkeletonAnimation : SkeletonRenderer {
	public Spine.AnimationState state;
	public string AnimationName;
	public bool loop;
	public float timeScale = 1;

	private string playing;
	private float time;

	protected override void Awake () {
		base.Awake();
		state = new Spine.AnimationState();
	}

	/// <summary>Starts the animation again at time 0 with the skeleton in its setup pose.</summary>
	public void Reset () {
		playing = AnimationName;
		time = 0;
		if (skeleton != null)
			skeleton.SetToSetupPose();
	}

	public void Update (float delta) {
		if (playing != AnimationName) {
			playing = AnimationName;
			time = 0;
		}
		time += delta * timeScale;
	}

	// Called by the engine each frame.
	void Update () {
		Update(Time.deltaTime);
	}
}

/// <summary>Keeps its object on the skeleton it follows, each frame.</summary>
public class BoneFollower : MonoBehaviour {
	public SkeletonRenderer skeletonRenderer;
	public string boneName;

	void Update () {
		if (skeletonRenderer == null)
			return;
		// Blank art gives bones no offset, so the bone sits where the skeleton is.
		transform.position = skeletonRenderer.transform.position;
	}
}
