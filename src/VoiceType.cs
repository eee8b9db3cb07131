/// <summary>
/// Names no values; a VoiceType holds only zero or a cast number.
/// </summary>
public enum VoiceType { }
