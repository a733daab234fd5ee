using UnityEngine;

public class LoaderChunk : MonoBehaviour {

	public MobSpawner copSpawner;
	public MobSpawner[] otherSpawners;
	public Light sun;
	public Transform[] spawnPoints;

	void Start() {
		GameRoot.Loader.ChunkLoaded(this);
	}
}
