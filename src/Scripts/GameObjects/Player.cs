using UnityEngine;

public class Player : MonoBehaviour {

	public Vector3 spawnOffset;

	public Vector3 position {
		get {
			return transform.position;
		}
	}

	void OnCollisionEnter(Collision collision) {
		GameRoot.Sound.GenerateSoundForCollider(collision.collider, transform.position);
	}
}
