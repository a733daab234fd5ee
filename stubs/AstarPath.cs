// Stand-in for A* Pathfinding Project (outside code, not available here): a point graph whose nodes the level gives; the nearest walkable node is found for real.
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour {
	public static AstarPath active;
	public Pathfinding.NavGraph[] graphs = new Pathfinding.NavGraph[0];

	void Awake() {
		active = this;
	}

	void OnDestroy() {
		if (active == this)
			active = null;
	}
}

namespace Pathfinding {
	public class GraphNode {
		public Vector3 position;
		public bool Walkable = true;
		public List<GraphNode> connections = new List<GraphNode>();
	}

	// The default constraint: walkable nodes only.
	public class NNConstraint {
		public static NNConstraint Default {
			get { return new NNConstraint(); }
		}

		public bool Suitable(GraphNode node) {
			return node.Walkable;
		}
	}

	public struct NNInfo {
		public GraphNode node;
		public Vector3 clampedPosition;
	}

	public class NavGraph {
		public List<GraphNode> nodes = new List<GraphNode>();

		public GraphNode AddNode(Vector3 position) {
			GraphNode node = new GraphNode { position = position };
			nodes.Add(node);
			return node;
		}

		public void Connect(GraphNode a, GraphNode b) {
			a.connections.Add(b);
			b.connections.Add(a);
		}

		public NNInfo GetNearest(Vector3 position, NNConstraint constraint) {
			NNInfo info = new NNInfo();
			float best = float.MaxValue;
			foreach (GraphNode node in nodes) {
				float sqrDist = (node.position - position).sqrMagnitude;
				if (constraint.Suitable(node) && sqrDist < best) {
					best = sqrDist;
					info.node = node;
					info.clampedPosition = node.position;
				}
			}
			return info;
		}

		public NNInfo GetNearestForce(Vector3 position, NNConstraint constraint) {
			return GetNearest(position, constraint);
		}
	}
}
