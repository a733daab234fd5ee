/*
 * Plays background music on this object's AudioSource and collision and 2D effects as one-shot
 * clips, and keeps the music and effects volumes in step with stored preferences and two audio
 * mixers. Initialize loads the stored music switch and volumes, hooks the preference-change and
 * player-level events and may start music; until it runs, the music switch is off and sfxVolume is
 * 0. Collision sounds pass through GetSoundForMaterial to pick a clip and GenerateSound to limit
 * them by distance, by a per-frame count reset in Update and by a minimum interval. Music plays
 * either as one looping clip chosen by PlayMusic or as a progression that a coroutine advances at
 * the end of each clip; StopMusic ends both.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

[RequireComponent(typeof (AudioSource))]
public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Decibel range for music: AdjustMusicVolume maps a curve value of 1 to 0 dB and 0 to -70 dB.
	/// </summary>
	private const float MusicVolumeSpan = 70.0f;
	/// <summary>
	/// Same mapping for effects, reaching down to -80 dB.
	/// </summary>
	private const float SFXVolumeSpan = 80.0f;

	/// <summary>
	/// Binds a physic material to the clips played for collisions with it.
	/// </summary>
	[System.Serializable]
	public class MaterialSound {
		public PhysicMaterial material;
		public AudioClip[] sounds;
	}

	/// <summary>
	/// GetSoundForMaterial scans these in order, and the first entry whose material name appears
	/// inside the hit material's name and that has clips wins.
	/// </summary>
	public MaterialSound[] soundBinding;
	public AudioClip[] defaultCollisionSounds;
	/// <summary>
	/// Collision sounds handled this frame; GenerateSound allows only one, and Update resets the
	/// count to zero.
	/// </summary>
	private int soundsThisFrame;

	private bool isMusicOn;

	// Music;
	public AudioClip[] musicClips;
	public bool musicAutoPlay;

	/// <summary>
	/// Index of the clip the next PlayMusic() call plays; it wraps to 0 past the end of musicClips.
	/// </summary>
	private int currentMusicTrack;

	public bool randomMusic = true;

	public float minSoundTimeout = 0.1f;
	/// <summary>
	/// Time.time of the last collision sound actually played; later sounds within minSoundTimeout
	/// are dropped unless forced.
	/// </summary>
	private float lastSoundTime;

	public bool muteMusic;
	private AudioSource audioRef;

	// Mixer;
	public AudioMixer musicMixer;
	public AudioMixer sfxMixer;

	public AudioMixerGroup defaultSfxGroup;

	public bool shuffleTracks;
	public AudioListenerFollower audioFollower;

	public AudioClip levelupSound;
	/// <summary>
	/// Shapes the 0..1 volume setting before it is scaled to decibels; with this default curve 0.5
	/// stays 0.5, which gives -35 dB for music.
	/// </summary>
	public AnimationCurve volumeReduceCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public float musicVolume { get; private set;}
	public float sfxVolume { get; private set;}

	/// <summary>
	/// Caches the AudioSource on first use; RequireComponent keeps one on this object.
	/// </summary>
	private AudioSource audioComp {
		get {
			if (audioRef == null) {
				audioRef = GetComponent<AudioSource>();
			}
			return audioRef;
		}
	}

	public void Initialize() {
		isMusicOn = PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.Music, true);
		musicVolume = PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.MusicVol, 0.8f);
		sfxVolume = PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.SfxVol, 1.0f);
		// Applying the loaded volumes pushes them to the mixers and also writes the same values
		// back to the preferences.
		AdjustMusicVolume(musicVolume);
		AdjustSfxVolume(sfxVolume);
		// muteMusic overrides only the in-memory switch; the stored Music preference keeps its
		// value.
		if (muteMusic) isMusicOn = false;

		PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
		// Stops playback if music is off; this never starts playback, only musicAutoPlay below
		// does.
		UpdateMusicState();

		if (musicAutoPlay)
			PlayMusic();

		GameRoot.Players.onPlayerLevelChanged += HandleonPlayerLevelChanged;
	}

	void HandleonPlayerLevelChanged ()
	{
		if (levelupSound != null)
			GetComponent<AudioSource>().PlayOneShot(levelupSound);
	}

	void HandleonPrefChanged (PlayerPrefsExt.PrefKeys key, string newValue)
	{
		if (key == PlayerPrefsExt.PrefKeys.Music) {
			// The preference value arrives as text and must parse as a bool. Turning music back on
			// only removes the stop condition; nothing plays until a PlayMusic call.
			isMusicOn = bool.Parse(newValue);
			UpdateMusicState();
		}
	}

	void Update() {
		soundsThisFrame = 0;
	}

	void UpdateMusicState() {
		if (!isMusicOn)
			StopMusic();
	}

	/// <summary>
	/// Re-applies the music switch after every scene load, so music started elsewhere stops while
	/// the switch is off.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		UpdateMusicState ();
	}

	/// <summary>
	/// Falls back to a random default clip when the material is null or no binding matches;
	/// matching is by substring, so a name with extra text around the bound name still matches.
	/// </summary>
	public AudioClip GetSoundForMaterial(PhysicMaterial material) {
		if (material == null)
			return GetDefaultCollisionSound();

		foreach (MaterialSound matSound in soundBinding) {
			if (material.name.Contains(matSound.material.name) && matSound.sounds.Length > 0)
				return matSound.sounds[Random.Range(0, matSound.sounds.Length)];
		}
		return GetDefaultCollisionSound();
	}

	/// <summary>
	/// Returns null when no default clips are configured.
	/// </summary>
	AudioClip GetDefaultCollisionSound() {
		if (defaultCollisionSounds.Length == 0)
			return null;

		return defaultCollisionSounds[Random.Range(0, defaultCollisionSounds.Length)];
	}

	public void GenerateSound(AudioClip clip, Vector3 contactPoint, bool force = false) {
		if (clip == null && defaultCollisionSounds.Length == 0)
			return;

		if (GameRoot.Player == null)
			return;

		float sqrDistance =  (GameRoot.Player.position - contactPoint).sqrMagnitude;

		if (sqrDistance > 900.0f)	// 30m
			return;

		if (soundsThisFrame >= 1)
			return;

		if (clip == null)
			clip = GetDefaultCollisionSound();

		// force skips only the interval check; the distance and one-per-frame limits still apply.
		if (force || (Time.time > lastSoundTime + minSoundTimeout)) {
			// Volume falls off linearly with squared distance: at 15 m, sqrDistance 225 gives (900
			// - 225) / 900 = 0.75 of sfxVolume, and at 30 m it reaches 0.
			AudioSource.PlayClipAtPoint(clip, contactPoint, (900.0f - sqrDistance) / 900.0f * sfxVolume);
			lastSoundTime = Time.time;
		}

		// Counted even when the interval check suppressed playback, so a dropped sound still uses
		// up this frame's slot.
		soundsThisFrame ++;
	}

	/// <summary>
	/// A collider without a shared material passes a null clip, so GenerateSound picks a default
	/// sound.
	/// </summary>
	public void GenerateSoundForCollider(Collider collider, Vector3 contactPoint, bool force = false) {

		AudioClip clip = null;

		if (collider.sharedMaterial != null) {
			clip = GetSoundForMaterial(collider.sharedMaterial);
		}


		GenerateSound(clip, contactPoint, force);
	}

	/// <summary>
	/// Only flips and stores the switch; playback stops only when HandleonPrefChanged receives the
	/// Music key, and nothing restarts by itself.
	/// </summary>
	public void SwitchMusicState() {
		isMusicOn = !isMusicOn;
		PlayerPrefsExt.SetBool(PlayerPrefsExt.PrefKeys.Music, isMusicOn);
	}

	public bool isMusicEnabled {
		get {
			return isMusicOn;
		}
	}

	public void PlayMusic() {
		StopMusic();

		if (musicClips.Length == 0 || !isMusicOn)
			return;

		AudioClip track = musicClips[currentMusicTrack];

		// Advances round-robin: with 3 clips, playing index 2 sets the next index to 0.
		currentMusicTrack ++;
		if (currentMusicTrack >= musicClips.Length)
			currentMusicTrack = 0;

		PlayMusicTrack(track);
	}

	public void PlayMusic(int trackIndex) {
		StopMusic();

		if (musicClips.Length == 0 || !isMusicOn)
			return;

		if (trackIndex >= musicClips.Length) {
			Debug.LogWarning("SoundManager > track with index " + trackIndex + " not found");
			return;
		}

		AudioClip track = musicClips[trackIndex];

		// A later PlayMusic() call starts again from this same index, not from the one after it.
		currentMusicTrack = trackIndex;

		PlayMusicTrack(track);
	}

	/// <summary>
	/// Does nothing if the clip is already assigned, so repeated calls do not restart it; PlayMusic
	/// clears the clip first, so this only matters for direct callers.
	/// </summary>
	public void PlayMusicTrack(AudioClip track) {
		if (audioComp.clip == track)
			return;

		audioComp.Stop();
		audioComp.clip = track;
		audioComp.loop = true;
		audioComp.Play();
	}

	/// <summary>
	/// Goes through audioFollower when one is set; otherwise the clip plays at the world origin at
	/// sfxVolume.
	/// </summary>
	public void Play2DSound(AudioClip clip, bool force = true) {
		if (audioFollower != null)
		{
			audioFollower.Play2DSound(clip);
		} else {
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, sfxVolume);
		}
	}

	public void Play2DSound(SoundClipTypes type) {
		Play2DSound(GetRandomClipByType(type));
	}

	public void StopMusic() {
		audioComp.Stop();
		audioComp.clip = null;

		// This also ends any music progression, because its chain runs as coroutines on this
		// component.
		StopAllCoroutines();
	}

	int currentMusicProgression;
	AudioClip[] musicTrackProgression;

	/// <summary>
	/// Stopping coroutines first ends any earlier progression; the new one starts with no delay and
	/// replaces the current clip when the coroutine runs.
	/// </summary>
	public void PlayMusicProgression(params AudioClip[] clips) {
		if (clips.Length == 0 || !isMusicOn)
			return;

		musicTrackProgression = clips;
		currentMusicProgression = 0;
		StopAllCoroutines();
		StartCoroutine(PlayNextTrackInProgression(0.0f));
	}

	/// <summary>
	/// Maps indices into musicClips before starting the progression; MenuState passes 0 to 3.
	/// </summary>
	public void PlayMusicProgression(params int[] trackIdxs) {
		AudioClip[] clips = new AudioClip[trackIdxs.Length];
		for (int i = 0; i < trackIdxs.Length; i ++) {
			clips[i] = musicClips[trackIdxs[i]];
		}

		PlayMusicProgression(clips);
	}

	/// <summary>
	/// Each run plays one clip without looping and starts another run after the clip's length, so
	/// the chain continues until StopAllCoroutines is called.
	/// </summary>
	IEnumerator PlayNextTrackInProgression(float delay) {
		yield return new WaitForSeconds(delay);

		// Wraps here, at the start of the next run, rather than right after the increment below.
		if (currentMusicProgression == musicTrackProgression.Length)
			currentMusicProgression = 0;

		AudioClip track = musicTrackProgression[currentMusicProgression];

		// Shuffle needs at least two clips, or the loop could never find a different index. It
		// excludes the index just played, so no clip repeats back to back; on the first run the
		// index is 0, so clip 0 is never played first.
		if (shuffleTracks && musicTrackProgression.Length > 1) {
			int randomIdx = currentMusicProgression;
			while (randomIdx == currentMusicProgression)
			{
				randomIdx = Random.Range(0, musicTrackProgression.Length);
			}
			track = musicTrackProgression[randomIdx];
			currentMusicProgression = randomIdx;

		} else {
			currentMusicProgression ++;
		}

		audioComp.Stop();
		audioComp.loop = false;
		audioComp.clip = track;
		audioComp.Play();

		StartCoroutine(PlayNextTrackInProgression(track.length));
	}

	public void AdjustMusicVolume(float value) {
		musicVolume = value;
		// With the default curve, a value of 1 gives 1 * 70 - 70 = 0 dB and a value of 0 gives -70
		// dB.
		musicMixer.SetFloat("MasterVolume", volumeReduceCurve.Evaluate(musicVolume) * MusicVolumeSpan - MusicVolumeSpan);
		PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.MusicVol, value);

	}

	public void AdjustSfxVolume(float value)
	{
		sfxVolume = value;
		sfxMixer.SetFloat("MasterVolume", volumeReduceCurve.Evaluate(sfxVolume) * SFXVolumeSpan - SFXVolumeSpan);
		PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.SfxVol, value);

	}

	public enum SoundClipTypes : int {
		CrashSounds,
		CoinPickups,
		Explosions,
		Button,
		CopChatter,
		WaterSplash
	}

	[System.Serializable]
	public class SoundClipBinding {
		public SoundClipTypes type;
		public AudioClip[] audioClips;
	}

	public SoundClipBinding[] soundClipBindings;

	/// <summary>
	/// Returns the clips of the first binding of this type, or null when there is none; the array
	/// may be empty.
	/// </summary>
	public AudioClip[] GetClipsByType(SoundClipTypes clipType) {
		SoundClipBinding binding = System.Array.Find(soundClipBindings, delegate(SoundClipBinding match) {
			return match.type == clipType;
		});
		if (binding != null)
			return binding.audioClips;

		return null;
	}

	/// <summary>
	/// Returns null when no binding exists or it has no clips; Play2DSound(SoundClipTypes) passes
	/// that null on.
	/// </summary>
	public AudioClip GetRandomClipByType(SoundClipTypes clipType) {
		SoundClipBinding binding = System.Array.Find(soundClipBindings, delegate(SoundClipBinding match) {
			return match.type == clipType;
		});
		if (binding != null && binding.audioClips.Length > 0)
			return binding.audioClips[Random.Range(0, binding.audioClips.Length)];

		return null;
	}
}
