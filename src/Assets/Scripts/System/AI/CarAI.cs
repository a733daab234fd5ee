/*
 * Steers a VehicleParent around a node graph. AlignCar must run first: it snaps the car onto the
 * nearest node of graph 0 and picks a neighbour as the target. Each physics step then turns toward
 * a lane point beside the target and moves on to a random next node on arrival. Throttle is cut
 * while a sphere ahead touches an obstacle layer. Until CalculatePeekOffset is called, peekOffset
 * is zero and that sphere is centred on the car.
 */
using UnityEngine;
using Pathfinding;

// drives its car along the nodes of the first A* graph
public class CarAI : MonoBehaviour {

	public Vector3 roadLaneOffset;
	public float nodeApproachDistanceSq = 10.0f;
	public float accelerationSpeed = 8.0f;
	public float turnSmoothing = 5.0f;
	public float obstaclePeekDistance = 5.0f;
	public float obstacleStopDistance = 3.0f;
	public Vector3 spawnOffset;
	public LayerMask obstacleLayers;

	private Vector3 peekOffset;
	private VehicleParent vehicle;
	private GraphNode previousNode;
	private GraphNode targetNode;

	void Awake() {
		vehicle = GetComponent<VehicleParent>();
	}

	public void CalculatePeekOffset() {
		peekOffset = Vector3.forward * obstaclePeekDistance;
	}

	// onto the nearest node, spawnOffset above it, facing the road
	public void AlignCar() {
		previousNode = AstarPath.active.graphs[0].GetNearest(transform.position, NNConstraint.Default).node;
		targetNode = NextNode();
		transform.position = previousNode.position + spawnOffset;
		transform.rotation = Quaternion.LookRotation(targetNode.position - previousNode.position);
	}

	GraphNode NextNode() {
		// Leaving out the node it came from prevents U-turns, so on a ring where every node has
		// two neighbours the car just circles. On the first call targetNode is null and any
		// neighbour may be picked. At a dead end the choice is previousNode, which sends the car
		// back.
		var choices = targetNode == null ? previousNode.connections : targetNode.connections.FindAll(delegate(GraphNode node) { return node != previousNode; });
		return choices.Count > 0 ? choices[Random.Range(0, choices.Count)] : previousNode;
	}

	void FixedUpdate() {
		// With the default of 10, a node counts as reached within about 3.16 m on the ground
		// plane.
		if (ToLanePoint().sqrMagnitude < nodeApproachDistanceSq) {
			GraphNode next = NextNode();
			previousNode = targetNode;
			targetNode = next;
		}
		// This is recomputed because the target may have just changed.
		Vector3 toTarget = ToLanePoint();

		float angle = Vector3.SignedAngle(transform.forward, toTarget, Vector3.up);
		// Steering grows with the signed angle to the lane point and is clamped to ±1. For
		// example, 30° with smoothing 5 and a turnSpeed of 150 gives full lock.
		vehicle.steerInput = Mathf.Clamp(angle * turnSmoothing / vehicle.turnSpeed, -1.0f, 1.0f);

		bool blocked = Physics.CheckSphere(transform.position + transform.rotation * peekOffset, obstacleStopDistance, obstacleLayers);
		// Throttle is a fixed fraction of top speed, e.g. 8 / 40 = 0.2.
		vehicle.accelInput = blocked ? 0.0f : accelerationSpeed / vehicle.maxSpeed;
	}

	// to the target node, moved to the right lane of the road, on the ground plane
	Vector3 ToLanePoint() {
		// Up × direction points to the right of travel, so a positive roadLaneOffset.x keeps the
		// car right of the node line. Only the x part of the offset is used.
		Vector3 right = Vector3.Cross(Vector3.up, targetNode.position - previousNode.position).normalized;
		Vector3 toTarget = targetNode.position + right * roadLaneOffset.x - transform.position;
		toTarget.y = 0;
		return toTarget;
	}
}
