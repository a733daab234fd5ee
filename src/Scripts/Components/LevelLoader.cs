using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {

	public delegate void LevelLoadedDelegate(int levelIdx);
	public event LevelLoadedDelegate onLevelLoadingDone;
	public delegate void ChunkLoadedDelegate(LoaderChunk chunk);
	public event ChunkLoadedDelegate onChunckLoaded;

	public MenuPanel loaderOverlay;

	private int loadingLevel;
	private bool hideOverlay;
	private LoaderChunk currentChunk;

	// the level is scene levelIdx, loaded beside this one; its LoaderChunk reports in
	public void LoadLevel(int levelIdx, bool unloadCurrent, bool showOverlay, bool withOverlay) {
		loadingLevel = levelIdx;
		hideOverlay = withOverlay;

		if (unloadCurrent && currentChunk != null)
			Destroy(currentChunk.gameObject);

		if (showOverlay)
			loaderOverlay.Show();

		SceneManager.LoadScene(levelIdx, LoadSceneMode.Additive);
	}

	public void ChunkLoaded(LoaderChunk chunk) {
		currentChunk = chunk;
		if (onChunckLoaded != null)
			onChunckLoaded(chunk);

		if (hideOverlay)
			loaderOverlay.Hide();

		if (onLevelLoadingDone != null)
			onLevelLoadingDone(loadingLevel);
	}
}
