/// <summary>
/// The music tracks that can be chosen, four in all.
/// </summary>
public enum MusicType { Ingame001, Ingame031, Ingame051, Ingame061 }
