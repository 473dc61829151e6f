/*
 * Plays the game's audio. PooledAudioSource marks a source busy for as long as its clip plays.
 * AudioManager builds a pool of those sources at Start and applies the saved mute settings. When a
 * LevelData instance exists, it plays the level-start clip and ambient track, then starts the
 * background music after the start clip ends. Every PlaySFX overload validates its clips and goes
 * through PlayClipAt. Flat sounds share one fixed source, while world sounds take a free pooled
 * source and copy their 3D settings from the m_sfxSourceWorld template. Music can be ducked under
 * an interrupting clip on the secondary music source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InUse is what PlayClipAt checks to pick a free source; it is held true for the clip length given
/// to OnPlay.
/// </summary>
public class PooledAudioSource : MonoBehaviour {
	public bool InUse;
	public AudioSource ASource;
	Coroutine m_lockdownRoutine;

	public void OnPlay(float length) {
		
		// Stopping the earlier timer keeps it from clearing InUse while a newer clip on this
		// source still plays.
		if ( m_lockdownRoutine != null) {
			StopCoroutine(m_lockdownRoutine);
		}

		m_lockdownRoutine = StartCoroutine (Lockdown (length));
	}

	/// <summary>
	/// With PositiveInfinity, which PlayClipAt passes for loops, InUse stays true until OnPlay is
	/// called again.
	/// </summary>
	IEnumerator Lockdown (float length) {
		InUse = true;
		yield return new WaitForSeconds (length);
		InUse = false;
	}
}

[System.Serializable]
public class AudioClipList {
	public AudioClipData ButtonClickPositive;
	public AudioClipData ButtonClickNegative;
	public AudioClipData OnRevive;
}

[DisallowMultipleComponent]
public class AudioManager : SingletonBehaviour<AudioManager> {

	public enum Space {
		Flat,
		World
	}
	

	#region Variables
	public AudioSource m_musicSourcePrimary;
	public AudioSource m_ambientSourcePrimary;
	public AudioSource m_musicSourceSecondary;
	public AudioSource m_sfxSourceFlat;
	public AudioSource m_sfxSourceWorld;

	[ SerializeField ]
	public AudioClipList GenericUIAudioClips;

	/// <summary>
	/// Stays zero unless the level has a start clip, so the music then starts at once.
	/// </summary>
	private float m_initialMusicDelay;
	
	List <PooledAudioSource> m_aSourcePool = new List<PooledAudioSource> ();
	private bool m_mutedSFX;
	/// <summary>
	/// Starting pool size only; PlayClipAt adds a source whenever all are busy.
	/// </summary>
	private int m_sfxSourceCount = 10;
	
	#endregion

	#region Initialization
	void Start () {
		CreateSFXSources ();

		SetAudioSFXMuted (SaveData.IsSFXMuted());
		SetAudioMusicMuted (SaveData.IsMusicMuted());

		// Without a LevelData instance, only the pool and mute state are set up, and no level
		// audio plays.
		if ( !SingletonBehaviour<LevelData>.Instance ) {
			return;
		}

		PlayLevelStartClip ();
		InitializeAmbientTrack ();
		StartCoroutine (InitializeBGTrack ());
	}

	void CreateSFXSources () {
		for( int i = 0; i < m_sfxSourceCount; i++ ) {
			CreateNewSFXSource();
		}
	}

	PooledAudioSource CreateNewSFXSource () {
		GameObject newSourceObject = new GameObject("SFXSource");

		PooledAudioSource newSource = newSourceObject.AddComponent<PooledAudioSource>();
		newSource.ASource = newSourceObject.AddComponent<AudioSource>();
		
		m_aSourcePool.Add(newSource);
		
		return newSource;
	}

	void PlayLevelStartClip () {
		

		if ( SingletonBehaviour<LevelData>.Instance.LevelStartClip.Clip ) {
			// The music waits for the start clip to finish; a 2.5 second clip delays the
			// background track by 2.5 seconds.
			m_initialMusicDelay = SingletonBehaviour<LevelData>.Instance.LevelStartClip.Clip.length;

			PlaySFX (SingletonBehaviour<LevelData>.Instance.LevelStartClip);
		}
	}

	void InitializeAmbientTrack()
	{
		if (SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Clip ) {
			m_ambientSourcePrimary.clip = SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Clip;
			m_ambientSourcePrimary.volume = SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Volume;
			m_ambientSourcePrimary.Play();
		}
	}

	IEnumerator InitializeBGTrack () {

		yield return new WaitForSeconds (m_initialMusicDelay); 

		m_musicSourcePrimary.clip = SingletonBehaviour<LevelData>.Instance.BackgroundTrack.Clip;
		m_musicSourcePrimary.volume = SingletonBehaviour<LevelData>.Instance.BackgroundTrack.Volume;
		
		m_musicSourcePrimary.Play ();
	}
	#endregion

	#region Callbacks (mute, control)
	public void SetAudioSFXMuted (bool muted) {
		// Only sources that exist now are touched, including the ambient and pooled ones, since
		// just the two music sources are skipped. Sources played later pick up the state through
		// m_mutedSFX in PlayClipAt.
		AudioSource[] sources = FindObjectsOfType<AudioSource>();
		List <AudioSource> nonMusicSources = new List<AudioSource>();

		for( int i = 0; i < sources.Length; i++ ) {
			if ( sources[ i ] == m_musicSourcePrimary || sources[ i ] == m_musicSourceSecondary ) {
				continue;
			} else {
				nonMusicSources.Add( sources[ i ] );
			}
		}

		if (muted) {
			for( int i = 0; i < nonMusicSources.Count; i++ ) {
				nonMusicSources[ i ].mute = true;
			}	
		} else {
			for( int i = 0; i < nonMusicSources.Count; i++ ) {
				nonMusicSources[ i ].mute = false;
			}
		}

		m_mutedSFX = muted;
		SaveData.SetSFXMuted (muted);
	}

	/// <summary>
	/// Leaves m_mutedSFX and every other source unchanged.
	/// </summary>
	public void SetAudioMusicMuted (bool muted) {
		m_musicSourcePrimary.mute = muted;
		m_musicSourceSecondary.mute = muted;
		SaveData.SetMusicMuted (muted);
	}

	#endregion

	#region Playback

	// Global Space
	public AudioSource PlaySFX ( AudioClipData aSet, bool loop = false) {
		
		if ( !IsAudioDataValid(aSet) ) {
			return null;
		}

		// Flat playback ignores position and radius and uses the shared flat source.
		return PlayClipAt( aSet.Clip, Vector3.zero, aSet.Volume, loop, aSet.Radius, Space.Flat );
	}

	//Global Space With List
	public List <AudioSource> PlaySFX ( AudioClipDataList aSetList, bool loop = false) {

		// Validation checks every set first, so a single null clip means nothing plays and null is
		// returned.
		if ( !IsAudioDataValid(aSetList) ) {
			return null;
		}

		List <AudioSource> audioSources = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
		{
			audioSources.Add( PlayClipAt( aSetList.Sets[i].Clip, Vector3.zero, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.Flat ) );
		}

		return audioSources;
	}

	// World Space and Position
	public AudioSource PlaySFX ( AudioClipData aSet, Vector3 position, bool loop = false) {

		if ( !IsAudioDataValid(aSet) ) {
			return null;
		}

		AudioSource audioSource = PlayClipAt( aSet.Clip, position, aSet.Volume, loop, aSet.Radius, Space.World);
		// Detaches the source in case an earlier parented play left it under another transform.
		audioSource.transform.parent = null;

		return audioSource;
	}

	// World Space With List And Position
	public List <AudioSource> PlaySFX ( AudioClipDataList aSetList, Vector3 position, bool loop = false) {

		if ( !IsAudioDataValid(aSetList) ) {
			return null;
		}

		List <AudioSource> audioSources = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
		{
			audioSources.Add( PlayClipAt( aSetList.Sets[i].Clip, position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World) );
		}

		for (int i = 0; i < audioSources.Count; i++)
		{
			audioSources[i].transform.parent = null;
		}

		return audioSources;
	}

	// World Space With Parent
	public AudioSource PlaySFX ( AudioClipData aSet, Transform parent, bool loop = false ) {

		if ( !IsAudioDataValid(aSet) ) {
			return null;
		}

		AudioSource audioSource = PlayClipAt( aSet.Clip, parent.position, aSet.Volume, loop, aSet.Radius, Space.World);
		// If the parent is destroyed, this source goes with it, and PlayClipAt later removes the
		// dead entry from the pool.
		audioSource.transform.parent = parent;

		return audioSource;
	}

	// World Space With List And Parent
	public List <AudioSource> PlaySFX ( AudioClipDataList aSetList, Transform parent, bool loop = false ) {

		if ( !IsAudioDataValid(aSetList) ) {
			return null;
		}

		List <AudioSource> audioSources = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
		{
			AudioSource audioSource = PlayClipAt( aSetList.Sets[i].Clip, parent.position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World);
			audioSource.transform.parent = parent;
			audioSources.Add( audioSource );
		}

		return audioSources;
	}

	bool IsAudioDataValid ( AudioClipData data ) {
		if ( data.Clip == null ) {
			Debug.LogError ("AudioClipData is null!");
			return false;
		}

		return true;
	}
	bool IsAudioDataValid ( AudioClipDataList data ) {

		for( int i = 0; i < data.Sets.Length; i++ ) {
			if ( data.Sets[ i ].Clip == null ) {
				Debug.LogError ("AudioClipData is null!");
				return false;
			}
		}

		return true;
	}
	AudioSource PlayClipAt ( AudioClip clip, Vector3 pos, float volume, bool loop, float radius, Space space) {

		AudioSource source = null;

		if ( clip == null ) {
			Debug.LogError("Trying to play null audio clip!");
			return null;
		}

		PooledAudioSource pooledSource = null;

		// Drops the sources destroyed with an object they were parented to by a play.
		m_aSourcePool.RemoveAll( s => !s );

		// Takes the last free source found; if all are busy the pool grows by one.
		for( int i = 0; i < m_aSourcePool.Count; i++ ) {
			// Grab an unused source

			if (m_aSourcePool[ i ].InUse == false ) {
				pooledSource = m_aSourcePool[ i ];
			}
		}

		if ( pooledSource == null ) {
			// If no slots were found, create a new source and assign it
			Debug.LogWarning( "Creating new Audio Source. There are a lot of simultaneous SFX playing, consider optimizing.");
			pooledSource = CreateNewSFXSource();
		} 

		// Settings are copied from the m_sfxSourceWorld template on every play, because a reused
		// source may still carry another clip's values; the radius becomes maxDistance.
		if ( space == Space.World ) {
			pooledSource.ASource.clip = clip;
			pooledSource.ASource.volume = volume;
			pooledSource.ASource.loop = loop;
			pooledSource.transform.position = pos;

			pooledSource.ASource.spatialBlend = m_sfxSourceWorld.spatialBlend;
			pooledSource.ASource.dopplerLevel = m_sfxSourceWorld.dopplerLevel;
			pooledSource.ASource.spread = m_sfxSourceWorld.spread;

			pooledSource.ASource.rolloffMode = m_sfxSourceWorld.rolloffMode;
			pooledSource.ASource.minDistance = m_sfxSourceWorld.minDistance;
			pooledSource.ASource.maxDistance = radius;

			pooledSource.ASource.Play();

			if ( loop ) {
				pooledSource.OnPlay( float.PositiveInfinity );
			} else {
				pooledSource.OnPlay(clip.length);
			}

			source = pooledSource.ASource;
			
		} else if ( space == Space.Flat ){
			// All flat sounds share this one source: one-shots overlap on it, and a looping clip
			// replaces its clip.
			source = m_sfxSourceFlat;

			if ( loop == false) {
				m_sfxSourceFlat.PlayOneShot( clip, volume );
			} else {
				m_sfxSourceFlat.clip = clip;
				m_sfxSourceFlat.loop = true;
				m_sfxSourceFlat.Play();
			}
		}

		// Applied after playing so new or reused sources follow the current SFX mute, which
		// SetAudioSFXMuted applied only to sources that existed then.
		if ( m_mutedSFX ) {
			source.mute = true;
		} else {
			source.mute = false;
		}

		return source;
	}
	#endregion

	/// <summary>
	/// With null or a clipless argument, the current clip restarts.
	/// </summary>
	public void PlayMusic (AudioClipData music = null) {
		if ( music != null && music.Clip ) {
			m_musicSourcePrimary.clip = music.Clip;
		}

		m_musicSourcePrimary.Play ();
	}

	public void InterruptMusicWithClip ( AudioClipData data, AudioClipData newMusic = null) {

		StartCoroutine(InterruptMusicWithClipSequence(data, newMusic));
	}

	/// <summary>
	/// Primary music fades to zero over 0.4 seconds while the clip plays on the secondary source.
	/// It then fades back over 1 second to the volume captured before the fade, so 0.8 goes to 0
	/// and back to 0.8. Any new music starts at zero volume before that fade.
	/// </summary>
	IEnumerator InterruptMusicWithClipSequence ( AudioClipData data, AudioClipData newMusic ) {

		m_musicSourceSecondary.clip = data.Clip;
		m_musicSourceSecondary.loop = false;

		m_musicSourceSecondary.Play();

		float goalVolume = m_musicSourcePrimary.volume;

		StartCoroutine( FadeAudioSourceVolume( m_musicSourcePrimary, m_musicSourcePrimary.volume, 0.0f, 0.4f));

		float timer = 0f;

		// Time.deltaTime is scaled time, so with a time scale of 0 this wait does not advance.
		while ( timer < data.Clip.length ) {
			timer += Time.deltaTime;
			yield return null;
		}

		if ( newMusic != null && newMusic.Clip != null ) {
			PlayMusic(newMusic);
		}

		m_musicSourceSecondary.Stop();
		StartCoroutine(FadeAudioSourceVolume( m_musicSourcePrimary, 0.0f, goalVolume, 1.0f));
	}

	/// <summary>
	/// t grows by deltaTime / fadeTime each frame; at 60 fps with a 0.4 second fade that is about
	/// 0.042, so about 24 frames. The final assignment sets the exact target, since the last step
	/// can stop short of 1.
	/// </summary>
	IEnumerator FadeAudioSourceVolume ( AudioSource source, float from, float to, float fadeTime) {
		float t = 0.0f;

		while ( t <= 1.0f ) {
			source.volume = Mathf.Lerp(from, to, t);
			t += Time.deltaTime / fadeTime;

			yield return null;
		}

		source.volume = to;
	}

	/// <summary>
	/// Only the primary music source stops; the secondary and ambient sources keep playing.
	/// </summary>
	public void StopMusic () {
		m_musicSourcePrimary.Stop ();
	}

}
