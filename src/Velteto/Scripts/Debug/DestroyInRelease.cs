using UnityEngine;

public class DestroyInRelease : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the whole GameObject as soon as the scene starts.
        GameObject.Destroy(gameObject);
	}
}
