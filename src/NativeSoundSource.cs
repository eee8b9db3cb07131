/*
 * Wraps one AudioSource cloned from a prefab and plays clips from a static cache keyed by audio
 * kind and then by id, so every source of a kind shares the loaded clips. Load, Initialize and
 * Unload fill and empty that cache, and Play looks the clip up there, so the clip must be loaded
 * first. The public methods use the sound type's name as the id. The volume is the source's own
 * factor times the master volume and the music or sound volume, read from the save each time it is
 * applied.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A channel of the game's audio: an AudioSource made from a prefab, playing clips loaded by id for
/// its kind of audio (music, sound or voice) at the saved volume of that kind times the master volume.
/// </summary>
public class NativeSoundSource
{
	private static readonly Dictionary<NativeAudioType, Dictionary<string, AudioClip>> clips = new Dictionary<NativeAudioType, Dictionary<string, AudioClip>>();

	protected AudioSource audioSource;

	protected MonoBehaviour script;

	protected NativeAudioType nativeAudioType = NativeAudioType.Sound;

	private readonly SoundType? soundType;

	/// <summary>
	/// The channel's own volume factor, kept so that SetVolume and Play both apply it under the
	/// saved volumes.
	/// </summary>
	private float volume = 1f;

	public NativeSoundSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, SoundType? soundType)
	{
		this.script = script;
		this.soundType = soundType;
		audioSource = Object.Instantiate(audioSourcePrefab, parent);
	}

	private static Dictionary<string, AudioClip> Clips(NativeAudioType type)
	{
		// Creates a kind's dictionary on first use, so lookups never miss the outer key.
		if (!clips.ContainsKey(type))
		{
			clips[type] = new Dictionary<string, AudioClip>();
		}
		return clips[type];
	}

	/// <summary>Makes room for soundNumber clips of that kind, dropping those loaded before.</summary>
	protected static void Initialize(int soundNumber, NativeAudioType type)
	{
		clips[type] = new Dictionary<string, AudioClip>(soundNumber);
	}

	protected static void Load(string id, string directory, NativeAudioType type)
	{
		Load(id, directory, id, type);
	}

	protected static void Load(string id, string path, string file, NativeAudioType type)
	{
		// A missing resource leaves the cache unchanged, and Play of that id then does nothing.
		AudioClip clip = Resources.Load<AudioClip>(path + "/" + file);
		if (clip != null)
		{
			Clips(type)[id] = clip;
		}
	}

	protected static bool IsLoaded(string id, NativeAudioType type)
	{
		return Clips(type).ContainsKey(id);
	}

	protected static void Unload(string id, NativeAudioType type)
	{
		Clips(type).Remove(id);
	}

	protected static void UnloadAll(NativeAudioType type)
	{
		Clips(type).Clear();
	}

	private string Id
	{
		get { return soundType.HasValue ? soundType.Value.ToString() : string.Empty; }
	}

	private float SavedVolume
	{
		get
		{
			SaveManager save = SaveManager.Instance;
			// Example: a master volume of 0.8 and a music volume of 0.5 give 0.4 for a Music
			// source; every other kind uses the sound volume.
			return save.MasterVolume * (nativeAudioType == NativeAudioType.Music ? save.MusicVolume : save.SoundVolume);
		}
	}

	public virtual void Play()
	{
		Play(Id);
	}

	protected void Play(string id)
	{
		AudioClip clip;
		if (!Clips(nativeAudioType).TryGetValue(id, out clip))
		{
			return;
		}
		audioSource.clip = clip;
		audioSource.volume = volume * SavedVolume;
		audioSource.Play();
	}

	public virtual void Pause()
	{
		Pause(Id);
	}

	protected void Pause(string id)
	{
		audioSource.Pause();
	}

	public virtual void Resume()
	{
		Resume(Id);
	}

	protected void Resume(string id)
	{
		// Resume plays only if a clip was ever set, so it never starts a source that has not
		// played.
		if (audioSource.clip != null)
		{
			audioSource.Play();
		}
	}

	public virtual void StopAudio()
	{
		StopAudio(Id);
	}

	protected void StopAudio(string id)
	{
		audioSource.Stop();
	}

	public virtual void SetVolume(float volume)
	{
		SetVolume(Id, volume);
	}

	protected void SetVolume(string id, float volume)
	{
		this.volume = volume;
		audioSource.volume = volume * SavedVolume;
	}

	public virtual void Release()
	{
		Release(Id);
	}

	/// <summary>Stops the channel and destroys its AudioSource.</summary>
	protected void Release(string id)
	{
		audioSource.Stop();
		Object.Destroy(audioSource.gameObject);
	}
}
