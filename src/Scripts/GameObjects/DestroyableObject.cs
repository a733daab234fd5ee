using UnityEngine;

public class DestroyableObject : MonoBehaviour {

	public delegate void ObjectDestroyedDelegate(DestroyableObject obj, GameObject source);
	public event ObjectDestroyedDelegate onObjectDestroyed;

	public float totalHp = 100.0f;
	public float hp;
	// hp a crash costs for each unit of relative speed
	public float damagePerSpeed = 1.0f;

	void Awake() {
		hp = totalHp;
	}

	void OnCollisionEnter(Collision collision) {
		if (hp <= 0)
			return;

		hp = Mathf.Max(0, hp - collision.relativeVelocity.magnitude * damagePerSpeed);
		if (hp <= 0 && onObjectDestroyed != null)
			onObjectDestroyed(this, collision.gameObject);
	}
}
