/*
 * Plays background music and sound effects on two separate sources, choosing each clip by casting
 * the enum to an index into its array; Awake publishes the instance for other scripts.
 */
using UnityEngine;

public enum eBGSoundSource {
	Upgrade,
	GamePlay,
}

public enum eEffectSoundSource {
	Button,
	LevelComplete,
	LevelFail,
}

// Background music and sound effects, one clip per source
public class SoundsHandler : MonoBehaviour {
	public static SoundsHandler Instance;
	public AudioSource mBGSource;
	public AudioSource mEffectSource;
	/// <summary>Indexed by eBGSoundSource.</summary>
	public AudioClip[] mBGClips;
	/// <summary>Indexed by eEffectSoundSource.</summary>
	public AudioClip[] mEffectClips;

	void Awake () {
		Instance = this;
	}

	public void OnChangeBGSound (eBGSoundSource _source) {
		// GamePlay casts to 1, so mBGClips[1] plays; each enum value needs a clip at its position,
		// as in mEffectClips below.
		mBGSource.clip = mBGClips[(int)_source];
		mBGSource.loop = true;
		mBGSource.Play();
	}

	public void OnPlayEffect (eEffectSoundSource _source) {
		mEffectSource.clip = mEffectClips[(int)_source];
		mEffectSource.Play();
	}
}
