/// <summary>
/// Has no named values; its default value is zero.
/// </summary>
public enum SoundType { }
