using UnityEngine;

public class ScoringObject : MonoBehaviour {

	public string objectType;

	private bool activated;

	void OnCollisionEnter(Collision collision) {
		Meet(collision.gameObject);
	}

	void OnTriggerEnter(Collider other) {
		Meet(other.gameObject);
	}

	void Meet(GameObject other) {
		if (activated || other.tag != "Player")
			return;

		activated = true;
		GameRoot.Game.Gameplay.ActivateObject(this);

		// a coin is a trigger: it is taken
		if (GetComponent<Collider>().isTrigger)
			gameObject.SetActive(false);
	}
}
