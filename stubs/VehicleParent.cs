// Stand-in for Randomation Vehicle Physics' VehicleParent (a vehicle-physics plug-in, not available here): each fixed step it turns by steer and moves along its forward by accelerate.
using UnityEngine;

public class VehicleParent : MonoBehaviour {
	public float accelInput; // -1..1
	public float steerInput; // -1..1
	public float maxSpeed = 20f;
	public float turnSpeed = 90f; // degrees a second at full steer

	public float velMag {
		get { return GetComponent<Rigidbody>().velocity.magnitude; }
	}

	public float sqrVelMag {
		get { return GetComponent<Rigidbody>().velocity.sqrMagnitude; }
	}

	void FixedUpdate() {
		transform.rotation = Quaternion.AngleAxis(steerInput * turnSpeed * Time.fixedDeltaTime, Vector3.up) * transform.rotation;
		// Sets velocity outright, unlike the plug-in's wheel-driven motion.
		GetComponent<Rigidbody>().velocity = transform.forward * (accelInput * maxSpeed);
	}
}
