/*
 * Spawns mobs on a pathfinding graph. Initialize looks up graph graphIndex and deactivates the
 * object if that fails. Spawn snaps a random point near the activator to the nearest node and
 * spawns only on walkable, validated nodes.
 */
using UnityEngine;

public class NavPointSpawner : MobSpawner {
	public int graphIndex;

	private Pathfinding.NavGraph linkedGraph;

	protected override void Initialize() {
		try {
			linkedGraph = AstarPath.active.graphs[graphIndex];
		} catch (System.Exception e) {
			gameObject.SetActive(false);

			Debug.LogError("NavAISpawner > can't find nav graph #" + graphIndex + ": " + e.Message);
		}

		base.Initialize();
	}

	protected override void Spawn () {
		var point = base.GetRandomPoint(activatorTransform.position, activatorTransform.forward);
		var info = linkedGraph.GetNearestForce(point, Pathfinding.NNConstraint.Default);

		if (info.node != null && info.node.Walkable) {
			Vector3 clampedPosition;

			if (ValidateSpawnPoint(info.node.position, out clampedPosition)) {
				SpawnSingle(clampedPosition);
			}
		}
	}

	protected override bool CanSpawn () {
		return base.CanSpawn() && linkedGraph != null;
	}
}
