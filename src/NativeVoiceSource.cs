/*
 * Wraps NativeSoundSource for voice clips. The static methods forward to the base with
 * NativeAudioType.Voice, and the instance overrides pass the voice type's name as the id. The
 * constructor also names the AudioSource's GameObject after that type.
 */
using UnityEngine;
using DG.Tweening;

public class NativeVoiceSource : NativeSoundSource
{
	public VoiceType type;

	/// <summary>
	/// A null SoundType goes to the base, so this source is identified by the VoiceType field
	/// instead.
	/// </summary>
	public NativeVoiceSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, VoiceType type) : base(audioSourcePrefab, script, parent, default(SoundType?))
	{
		nativeAudioType = NativeAudioType.Voice;
		this.type = type;

		audioSource.gameObject.name = type.ToString();
	}

	public static void Initialize(int soundNumber)
	{
		NativeSoundSource.Initialize(soundNumber, NativeAudioType.Voice);
	}

	public static void Load(string id, string directory)
	{
		NativeSoundSource.Load(id, directory, NativeAudioType.Voice);
	}

	public static void Load(string id, string path, string file)
	{
		NativeSoundSource.Load(id, path, file, NativeAudioType.Voice);
	}

	public static bool IsLoaded(string id)
	{
		return NativeSoundSource.IsLoaded(id, NativeAudioType.Voice);
	}

	/// <summary>
	/// Load accepts any string id, but this passes the enum's name.
	/// </summary>
	public static void Unload(VoiceType type)
	{
		NativeSoundSource.Unload(type.ToString(), NativeAudioType.Voice);
	}

	public static void UnloadAll()
	{
		NativeSoundSource.UnloadAll(NativeAudioType.Voice);
	}

	/// <summary>
	/// Each override sends type.ToString() as the id.
	/// </summary>
	public override void SetVolume(float volume)
	{
		base.SetVolume(type.ToString(), volume);
	}

	public override void Play()
	{
		base.Play(type.ToString());
	}

	public override void Pause()
	{
		base.Pause(type.ToString());
	}

	public override void Resume()
	{
		base.Resume(type.ToString());
	}

	public override void StopAudio()
	{
		base.StopAudio(type.ToString());
	}

	public override void Release()
	{
		base.Release(type.ToString());
	}
}
