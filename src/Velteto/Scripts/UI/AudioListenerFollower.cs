/*
 * Moves this object toward a target plus an offset in LateUpdate, and plays one-shot clips through
 * its required AudioSource. SetTarget also resets followSpeed, to 5 unless another value is given.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioListenerFollower : MonoBehaviour {

	// 0: at once
	public float followSpeed = 5.0f;

	private Transform target;
	private Vector3 offset;

	public void SetTarget(Transform target, Vector3 offset, float followSpeed = 5.0f) {
		this.target = target;
		this.offset = offset;
		this.followSpeed = followSpeed;
	}

	void LateUpdate() {
		if (target == null)
			return;

		Vector3 goal = target.position + offset;
		// Each frame it covers followSpeed × deltaTime of the remaining gap, e.g. 5 × 0.02 = a
		// tenth. Lerp clamps the fraction, so large speeds land on the goal.
		transform.position = followSpeed == 0 ? goal : Vector3.Lerp(transform.position, goal, followSpeed * Time.deltaTime);
	}

	public void Play2DSound(AudioClip clip) {
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
