/*
 * Keeps up to maxMobs copies of mobPrefab alive around an activator. Each frame it drops destroyed
 * mobs from its list. Once spawnInterval has passed and CanSpawn allows, it spawns one at a random
 * point ahead. Subclasses can change Initialize, CanSpawn and Spawn. Nothing spawns until
 * activatorTransform is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobSpawner : MonoBehaviour {

	public GameObject mobPrefab;
	public int maxMobs = 3;
	public float spawnInterval = 3.0f;
	// how far from its activator a mob comes in
	public float spawnDistance = 20.0f;
	public float minSpawnDistance = 10.0f;

	public Transform activatorTransform;

	protected List<GameObject> mobs = new List<GameObject>();
	private float nextSpawnTime;

	void Awake() {
		Initialize();
	}

	protected virtual void Initialize() {
	}

	void Update() {
		// Destroyed GameObjects compare equal to null, so this frees their slots under maxMobs.
		mobs.RemoveAll(delegate(GameObject mob) { return mob == null; });

		if (Time.time >= nextSpawnTime && CanSpawn()) {
			// The next time is set even if the point is rejected, so a failed spawn waits a full
			// interval.
			nextSpawnTime = Time.time + spawnInterval;
			Spawn();
		}
	}

	protected virtual bool CanSpawn() {
		return enabled && activatorTransform != null && mobs.Count < maxMobs;
	}

	protected virtual void Spawn() {
		Vector3 clampedPosition;
		if (ValidateSpawnPoint(GetRandomPoint(activatorTransform.position, activatorTransform.forward), out clampedPosition))
			SpawnSingle(clampedPosition);
	}

	// a point ahead of the activator, within a half circle
	protected Vector3 GetRandomPoint(Vector3 position, Vector3 forward) {
		// The point lies at exactly spawnDistance, at a random angle from -90° to 90° of forward.
		// With the defaults it is always 20 m out.
		return position + Quaternion.AngleAxis(Random.Range(-90.0f, 90.0f), Vector3.up) * forward * spawnDistance;
	}

	protected bool ValidateSpawnPoint(Vector3 point, out Vector3 clampedPosition) {
		clampedPosition = point;
		// The point is only rejected when it lies closer than minSpawnDistance. The base random
		// point sits at spawnDistance, so with 20 and 10 it always passes.
		return (point - activatorTransform.position).sqrMagnitude >= minSpawnDistance * minSpawnDistance;
	}

	protected GameObject SpawnSingle(Vector3 position) {
		GameObject mob = Instantiate(mobPrefab);
		mob.transform.position = position;
		mobs.Add(mob);
		return mob;
	}

	public float NearestMobDistanceSq(Vector3 position) {
		// With no live mobs the result stays float.MaxValue.
		float nearest = float.MaxValue;
		foreach (GameObject mob in mobs)
			if (mob != null)
				nearest = Mathf.Min(nearest, (mob.transform.position - position).sqrMagnitude);
		return nearest;
	}

	public void DespawnAll() {
		foreach (GameObject mob in mobs)
			Destroy(mob);
		mobs.Clear();
	}

	// fills up to the cap at once
	public void Preload() {
		// Ignores the spawn timer. CanSpawn rechecks the count each pass, and spawns whose points
		// are rejected can leave the list below the cap.
		for (int i = mobs.Count; i < maxMobs && CanSpawn(); i++)
			Spawn();
	}
}
