/*
 * Steers a rigidbody toward a target in the horizontal plane. Each frame it turns toward the
 * target at turnSpeed, accelerates along its new forward by flyForce and clamps velocity to
 * maxSpeed. The player is used when no target is set on enable.
 */
using UnityEngine;

public class HelicopterAI : MonoBehaviour {
	public Transform target;
	public float flyForce = 1f;
	public float maxSpeed = 5f;
	public float turnSpeed = 5f;

	private Rigidbody cachedRigidbody;

	public Rigidbody rigidbodyRef {
		get {
			if (cachedRigidbody == null)
				cachedRigidbody = GetComponent<Rigidbody>();

			return cachedRigidbody;
		}
	}


	void OnEnable () {
		if (this.target == null) {
			this.target = GameRoot.Player.transform;
		}
	}

	void Update () {
		var targetPosition = this.target.position;
		// Using the helicopter's own height keeps steering level, so altitude is never chased.
		targetPosition.y = this.transform.position.y;

		var toTarget = (targetPosition - this.transform.position).normalized;

		var currentForward = this.transform.forward;
		currentForward = Vector3.Slerp(currentForward, toTarget, Time.deltaTime * this.turnSpeed);
		this.transform.rotation = Quaternion.LookRotation(currentForward);

		this.rigidbodyRef.AddForce(currentForward * flyForce, ForceMode.Acceleration);

		var velocity = this.rigidbodyRef.velocity;
		if (velocity.sqrMagnitude > this.maxSpeed * this.maxSpeed) {
			velocity = velocity.normalized * maxSpeed;
			this.rigidbodyRef.velocity = velocity;
		}
	}
}
