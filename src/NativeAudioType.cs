/// <summary>
/// Audio kinds; NativeSoundSource scales every kind but Music by SoundVolume.
/// </summary>
public enum NativeAudioType { Master, Music, Sound, Voice }
