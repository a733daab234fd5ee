/*
 * Copies the Vertical and Horizontal axes into its VehicleParent as throttle and steering each
 * frame, unless the game has locked controls. The virtual Reset button is checked first, so it
 * still turns the car upright in place while controls are locked.
 */
using UnityEngine;

public class GotGotInput : MonoBehaviour {

	private VehicleParent vehicle;

	void Awake() {
		vehicle = GetComponent<VehicleParent>();
	}

	void Update() {
		if (VirtualInput.GetButton(VirtualInput.Button.Reset)) {
			// upright where it is
			Vector3 forward = transform.forward;
			forward.y = 0;
			transform.rotation = Quaternion.LookRotation(forward);
		}

		if (GameRoot.Game.controlsLocked)
			return;

		vehicle.accelInput = Input.GetAxis("Vertical");
		vehicle.steerInput = Input.GetAxis("Horizontal");
	}
}
