using UnityEngine;

public class CameraEffectBase : MonoBehaviour {

	// shows the end-of-run effect over the main camera
	public void Activate() {
		transform.position = Camera.main.transform.position;
		gameObject.SetActive(true);
	}

	public void Deactivate() {
		Destroy(gameObject);
	}
}
